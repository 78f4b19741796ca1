using System;
using System.Collections;
using JellyTools.Extensions;
using UnityEngine;

public class TransitionManager : JellySingleton<TransitionManager, TransitionManager>
{
    [SerializeField] private TransitionState _startState;
    [SerializeField] private float _transitionTime = 1f;

    public event Action<TransitionState> OnTransitionEnd;

    public TransitionState CurrentState { get; private set; }
    public bool IsTransitioning { get; private set; }

    public override void Init()
    {
        CurrentState = _startState;
    }

    // The new state holds once the transition time has passed; the end is reported before the
    // caller's own callback runs. Back at the wheel from an island view, leaving that view is
    // reported first, as an end in Out.
    public IEnumerator TransitionTo(TransitionState target, TransitionTrigger trigger, Action onComplete)
    {
        IsTransitioning = true;
        yield return new WaitForSeconds(_transitionTime);
        bool leftIslandView = target == TransitionState.Wheel && CurrentState != TransitionState.Wheel;
        CurrentState = target;
        IsTransitioning = false;
        if (leftIslandView)
        {
            OnTransitionEnd.SafeInvoke(TransitionState.Out);
        }
        OnTransitionEnd.SafeInvoke(target);
        onComplete.SafeInvoke();
    }

    public enum TransitionState
    {
        Out,
        Wheel,
        Attack,
        MyIslandView
    }

    public enum TransitionTrigger
    {
        None
    }
}
