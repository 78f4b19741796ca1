using System;
using JellyTools.Extensions;
using UnityEngine;

// Shared frame loop of the tweens: eases a vector from one value to another over a time, lands
// exactly on the target, then calls OnTweenComplete.
public abstract class TweenBase : MonoBehaviour
{
    public Action OnTweenComplete;

    private Vector3 _from;
    private Vector3 _to;
    private float _time;
    private float _elapsed;
    private Easing.EaseType _easeType;
    private bool _isPlaying;

    protected void Begin(Vector3 from, Vector3 to, float time, Easing.EaseType easeType, float delay = 0f)
    {
        _from = from;
        _to = to;
        _time = time;
        _easeType = easeType;
        _elapsed = -delay;
        _isPlaying = true;
    }

    public void Stop()
    {
        _isPlaying = false;
    }

    protected abstract void Apply(Vector3 value);

    protected void Update()
    {
        if (!_isPlaying)
        {
            return;
        }
        _elapsed += Time.deltaTime;
        if (_elapsed < 0f)
        {
            return;
        }
        if (_elapsed < _time)
        {
            Apply(_from + (_to - _from) * Easing.Ease(_easeType, _elapsed / _time));
            return;
        }
        // Stopped before the callback, which may start the next tween.
        _isPlaying = false;
        Apply(_to);
        OnTweenComplete.SafeInvoke();
    }
}
