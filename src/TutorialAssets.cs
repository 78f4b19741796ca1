/*
 * Drives the tutorial hand. PlayHandAnimation activates it, moves it to a world position and plays
 * that value's clip. The stop call stops every clip and hides the hand, even when nothing was
 * playing.
 */
using UnityEngine;

public class TutorialAssets : JellySingleton<TutorialAssets, TutorialAssets>
{
    // The hand has one clip per HandAnimations value, named after it.
    [SerializeField] private Animation _hand;

    public override void Init()
    {
    }

    public void PlayHandAnimation(HandAnimations animation, Vector3 position)
    {
        _hand.gameObject.SetActive(true);
        _hand.transform.position = position;
        _hand.Play(animation.ToString());
    }

    public void StopButtonClickAnimationNoFadeInFadeOut()
    {
        _hand.Stop();
        _hand.gameObject.SetActive(false);
    }

    public enum HandAnimations
    {
        SwipeToSwitchSpecialWheelMode,
        PressButtonAnimation
    }
}
