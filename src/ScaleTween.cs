/*
 * Tweens the transform's local scale from its current value to a target; each value passed to
 * Apply becomes the local scale.
 */
using UnityEngine;

public class ScaleTween : TweenBase
{
    public void Play(Vector3 target, float time, Easing.EaseType easeType)
    {
        Begin(transform.localScale, target, time, easeType);
    }

    protected override void Apply(Vector3 value)
    {
        transform.localScale = value;
    }
}
