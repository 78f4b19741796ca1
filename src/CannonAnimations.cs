using System;
using System.Collections;
using JellyTools.Extensions;
using UnityEngine;

/// <summary>
/// The attack cannon: its Animation holds the Show, Load and Fire clips; the cannon ball rests at
/// its start and hides between shots.
/// </summary>
[RequireComponent(typeof(Animation))]
public class CannonAnimations : JellySingleton<CannonAnimations, CannonAnimations>
{
    private const string SHOW_ANIMATION = "Show";
    private const string LOAD_ANIMATION = "Load";

    public GameObject CannonBall;
    public float CannonBallCurveHeight = 4f;
    public float CannonBallFlyTime = 1f;
    private Vector3 _cannonBallStart;

    public event Action OnShowComplete;

    public override void Init()
    {
        _cannonBallStart = CannonBall.transform.localPosition;
    }

    public IEnumerator ShowCannon()
    {
        Animation animation = GetComponent<Animation>();
        animation.Play(SHOW_ANIMATION);
        yield return new WaitForSeconds(animation[SHOW_ANIMATION].length);
        OnShowComplete.SafeInvoke();
    }

    public void PlayCannonLoad()
    {
        GetComponent<Animation>().Play(LOAD_ANIMATION);
    }

    public void ResetCannonBall()
    {
        CannonBall.SetActive(false);
        CannonBall.transform.localPosition = _cannonBallStart;
    }
}
