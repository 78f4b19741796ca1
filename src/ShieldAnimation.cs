/*
 * Animates a shield earned from the wheel or a wooden chest. Play shows the object and plays its
 * Out clip, then MoveToTopBar tweens it toward the GUI shield slot. On arrival, or at once for a
 * chest when the shield row is already full, a shield that wasn't added bumps and shakes the
 * top-right menu. It then either hands off to the fourth-shield flow through the event bus or
 * falls into the water. The bus's SendForthShieldFlowFinished reply resets the shield if it was
 * sent and makes it fall otherwise, and _isMoveTweenPlaying keeps IsPlaying true through the move,
 * fall and splash.
 */
using System.Collections;
using JellyTools;
using PirateKings.Input;
using UnityEngine;

[RequireComponent(typeof (MoveTween))]
[RequireComponent(typeof (ScaleTween))]
public class ShieldAnimation : WheelAnimation {
    private const string OUT_ANIMATION = "Out";
    private const string ROTATE_ANIMATION = "Rotate";

    public float MoveTime = 1f;
    public float FallTime = 1.3f;

    public Vector3 MinimizedScale;
    public Vector3 FallOffset;
    public Transform ShieldObject;

	/// <summary>
	/// Depth given to the GUI target point before it is converted to a world position.
	/// </summary>
	public float zDistance = 45;

    private bool _isMoveTweenPlaying;
    private MoveTween _moveTween;
    private ScaleTween _scaleTween;

    protected void Awake() {
        _moveTween = GetComponent<MoveTween>();
        _scaleTween = GetComponent<ScaleTween>();

        SubscribeToHandleForthShiledFinishedFlow();
    }

    private void SubscribeToHandleForthShiledFinishedFlow() {
        JellyServiceLocator.GameplayEventBus.SendForthShieldFlowFinished -=
            HandleSendForthShiledFlowFinished;
        JellyServiceLocator.GameplayEventBus.SendForthShieldFlowFinished +=
            HandleSendForthShiledFlowFinished;
    }

    public void OnMovedToTopBar() {
        _isMoveTweenPlaying = false;

        // When the wheel reports no shield added, the at-max handling runs instead of the gain
        // sound.
        if (!JellySingletonHolder<IWheel, Wheel>.Instance.AddedShield) {
            OnShieldsAtMax();
        }
        else {
            JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(
                AudioManager.SoundFXType.ShieldGainSuccess);
        }
    }

    public void OnRecivedFromWoodenChest() {
        // The row counts as full when its last shield icon is active; that state also decides
        // whether UpdateShields receives true or false.
        int lastShieldIndex = JellySingletonHolder<GUIManager, GUIManager>.Instance.Shields.Length - 1;
        var maxShieldIsActive = JellySingletonHolder<GUIManager, GUIManager>.Instance.Shields[lastShieldIndex].gameObject.activeSelf;

        CKMClient client = JellyServiceLocator.CkmClient;
        JellySingletonHolder<GUIManager, GUIManager>.Instance.UpdateShields(client.LatestPlayerImage.Shields, !maxShieldIsActive);
        if (maxShieldIsActive) {
            gameObject.SetActive(true);
            // A full row skips the flight: the shield appears at the slot at 0.3 scale and goes
            // straight to the at-max handling.
            gameObject.transform.position = GetMoveTarget();
            gameObject.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
            OnShieldsAtMax();
            return;
        }

        JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.ShieldGainSuccess);
    }

    private void OnShieldsAtMax() {
        JellySingletonHolder<TopRightMenu, TopRightMenu>.Instance.Bump();
        JellySingletonHolder<TopRightMenu, TopRightMenu>.Instance.Shake();
        HandleFourthShieldFeatureFlag();
    }

    private void HandleFourthShieldFeatureFlag() {
        ClientABVariables variables = LoginResponseContainer.LoginResponse.Variables;
        bool fourthShieldFeatureFlag = variables.fourth_shield_enabled;
        bool giftingFeatureFlag = variables.gifting_enabled;

        // The fourth-shield flow needs both feature flags and the user's saved setting; if any of
        // them is off, the shield falls.
        bool forthShieldEnabled = fourthShieldFeatureFlag && 
                              giftingFeatureFlag && 
                              SaveManager.GetFourthShieldActiveUserCtrl();
        
        if (forthShieldEnabled) {
            JellyServiceLocator.GameplayEventBus.ReportShieldAtMax();
            return;
        }

        Fall();
    }

    public void MoveToTopBar() {
        // Assigning replaces any earlier callback, such as StartSplash from a previous fall.
        _moveTween.OnTweenComplete = OnMovedToTopBar;
        Vector3 target = GetMoveTarget();
        _moveTween.Play(target, MoveTime, Easing.EaseType.Linear);
        _scaleTween.Play(MinimizedScale, MoveTime, Easing.EaseType.EaseOutBack);
        _isMoveTweenPlaying = true;
    }

    private Vector3 GetMoveTarget() {
        Vector3 target = JellySingletonHolder<GUIManager, GUIManager>.Instance.ShieldTargetPosition.position;
        target.z = zDistance;
        Vector3 targetWorldPosition = CameraManager.GUIPointToWorldPoint(target);
        return targetWorldPosition;
    }

    private void HandleSendForthShiledFlowFinished(bool wasShieldSent) {
        if (wasShieldSent) {
            ResetAnimation();
            return;
        }

        Fall();
    }

    public void Fall() {
        // Keeps the shield's screen x and depth, takes the bottom screen edge and converts back to
        // world space, then forces world y to 0 and adds FallOffset to get the landing point.
        Vector3 xyProj = UnityEngine.Camera.main.ScreenToWorldPoint(new Vector3(
                                                                        UnityEngine.Camera.main
                                                                            .WorldToScreenPoint(transform.position).x,
                                                                        0,
                                                                        UnityEngine.Camera.main
                                                                            .WorldToScreenPoint(transform.position).z));
        xyProj.y = 0;
        Vector3 target = xyProj;
        target += FallOffset;
        _moveTween.OnTweenComplete = StartSplash;
        _moveTween.Play(target, FallTime, Easing.EaseType.Linear);
        GetComponent<Animation>().Play(ROTATE_ANIMATION);
        _isMoveTweenPlaying = true;
        JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.ShieldGainFail);
    }

    public override bool IsPlaying() {
        return base.IsPlaying() || _isMoveTweenPlaying;
    }

    private void StartSplash() {
        StartCoroutine(Splash());
    }

    private IEnumerator Splash() {
        var shieldPos = ShieldObject.position;
        // The splash is placed at the shield's position but at a fixed height of 0.3.
        shieldPos.y = 0.3f;
        JellySingletonHolder<WaterSplash, WaterSplash>.Instance.Play(shieldPos);
        ShieldObject.gameObject.SetActive(false);
        yield return new WaitForSeconds(JellySingletonHolder<WaterSplash, WaterSplash>.Instance.GetSplashTime());
        // The flag clears only after the splash time, so IsPlaying stays true until the shield is
        // reset.
        _isMoveTweenPlaying = false;
        ResetAnimation();
    }

    public override void ResetAnimation() {
        base.ResetAnimation();
        ShieldObject.gameObject.SetActive(true);
    }

    public override IEnumerator Play() {
        gameObject.SetActive(true);
        GetComponent<Animation>().Play(OUT_ANIMATION);
        yield return new WaitForSeconds(GetComponent<Animation>()[OUT_ANIMATION].length);
        MoveToTopBar();
    }

    public override float GetAnimationLength() {
        // Covers only the Out clip and the move; a fall and splash run longer.
        return GetComponent<Animation>()[OUT_ANIMATION].length + MoveTime;
    }

    private void OnDestroy()
    {
        UnsubscribeToHandleForthShiledFinishedFlow();
    }

    private void UnsubscribeToHandleForthShiledFinishedFlow() {
        JellyServiceLocator.GameplayEventBus.SendForthShieldFlowFinished -= HandleSendForthShiledFlowFinished;
    }
}
