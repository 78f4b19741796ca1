/*
 * A singleton bar that shows the spin count, a refill timer and a no-more-spins animation.
 * RequireComponent ensures that the Animation component which GetComponent looks for is present.
 */
using System.Collections;
using TMPro;
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class SpinBar : JellySingleton<SpinBar, SpinBar>
{
    private const string NO_MORE_SPINS_ANIMATION_NAME = "NoMoreSpins";

    [SerializeField] private TextMeshProUGUI _spinsText;
    [SerializeField] private GameObject _nextSpinTimer;
    // Spins refill over time only below this balance, so the timer shows only then.
    [SerializeField] private int _refillLimit = 50;

    public override void Init()
    {
    }

    public void UpdateSpinsBarVisual(int spins)
    {
        _spinsText.text = spins.ToString();
    }

    public void ShowNextSpinTimer(int spins)
    {
        UpdateSpinsBarVisual(spins);
        // For example, with the limit at 50, a count of 49 shows the timer and a count of 50 hides
        // it.
        _nextSpinTimer.SetActive(spins < _refillLimit);
    }

    public IEnumerator PlayNoMoreSpinsEffect()
    {
        var barAnimation = GetComponent<Animation>();
        barAnimation.Play(NO_MORE_SPINS_ANIMATION_NAME);
        // Waits for the clip's full length, so a caller that yields on this coroutine resumes when
        // the animation ends.
        yield return new WaitForSeconds(barAnimation[NO_MORE_SPINS_ANIMATION_NAME].length);
    }
}
