using UnityEngine;

// Eases the local Euler angles, so a target beyond 360 degrees spins the whole way.
public class RotateTween : TweenBase
{
    public void Play(Vector3 target, float time, Easing.EaseType easeType)
    {
        Begin(transform.localEulerAngles, target, time, easeType);
    }

    protected override void Apply(Vector3 value)
    {
        transform.localEulerAngles = value;
    }
}
