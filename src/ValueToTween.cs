/*
 * Tweens one float by carrying it in the x of a Vector3, with y and z at 0, and passes x to
 * OnValueChanged at each step.
 */
using System;
using JellyTools.Extensions;
using UnityEngine;

public class ValueToTween : TweenBase
{
    public Action<float> OnValueChanged;

    public void Play(float from, float to, float time, Easing.EaseType easeType)
    {
        Begin(new Vector3(from, 0f, 0f), new Vector3(to, 0f, 0f), time, easeType);
    }

    protected override void Apply(Vector3 value)
    {
        OnValueChanged.SafeInvoke(value.x);
    }
}
