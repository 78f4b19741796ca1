/*
 * Tweens its transform's position toward a target, in world or local space as asked. The flag is
 * kept so that each applied value goes to the same space the tween started in.
 */
using UnityEngine;

public class MoveTween : TweenBase
{
    private bool _isLocal;

    public void Play(Vector3 target, float time, Easing.EaseType easeType, float delay = 0f, bool isLocal = false)
    {
        _isLocal = isLocal;
        Begin(isLocal ? transform.localPosition : transform.position, target, time, easeType, delay);
    }

    protected override void Apply(Vector3 value)
    {
        if (_isLocal)
        {
            transform.localPosition = value;
        }
        else
        {
            transform.position = value;
        }
    }
}
