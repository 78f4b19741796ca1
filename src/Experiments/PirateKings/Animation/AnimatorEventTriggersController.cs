/*
 * Starts its watch coroutine on the shared coroutine service as soon as it is built and runs it
 * until Dispose stops it. Each frame it reads layer 0's current state. It compares that state with
 * the last flag seen for each trigger, so callbacks fire only when a trigger's state starts or
 * stops being current, not on every frame.
 */
using System;
using System.Collections;
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.Framework.Views.Controller;
using UnityEngine;

namespace Experiments.PirateKings.Animation
{
    /// <summary>
    /// Watches an animator's current state once a frame and calls a trigger's callbacks when the
    /// animator enters or leaves that trigger's state.
    /// </summary>
    public class AnimatorEventTriggersController : IDisposable
    {
        private readonly Animator _animator;
        private readonly AnimatorEventTriggerData[] _triggers;
        /// <summary>
        /// One flag per trigger at the same index. All start false, so a trigger whose state is
        /// already current fires its enter callback on the first check.
        /// </summary>
        private readonly bool[] _isInState;
        private readonly Coroutine _watchCoroutine;

        public AnimatorEventTriggersController(Animator animator, AnimatorEventTriggerData[] triggers)
        {
            _animator = animator;
            _triggers = triggers;
            _isInState = new bool[triggers.Length];
            _watchCoroutine = JellyServiceLocator.CoroutineService.StartCoroutine(WatchStates());
        }

        public void Dispose()
        {
            // Exit callbacks do not fire here, even for a state that is still current.
            JellyServiceLocator.CoroutineService.StopCoroutine(_watchCoroutine);
        }

        private IEnumerator WatchStates()
        {
            while (true)
            {
                // Yields before checking, so the first check happens a frame after construction.
                yield return null;

                AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
                for (int i = 0; i < _triggers.Length; i++)
                {
                    // Triggers naming the same state each keep their own flag and each fire their
                    // own callbacks.
                    bool isInState = stateInfo.IsName(_triggers[i].StateName);
                    if (isInState != _isInState[i])
                    {
                        // The flag is updated before the callback runs, so a callback cannot make
                        // the same change fire twice.
                        _isInState[i] = isInState;
                        (isInState ? _triggers[i].OnStateEnter : _triggers[i].OnStateExit).SafeInvoke();
                    }
                }
            }
        }
    }
}
