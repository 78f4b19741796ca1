/*
 * Raises End when the animator exits the attached state, letting listeners know that a wheel
 * segment icon exchange animation has finished.
 */
using System;
using JellyTools.Extensions;
using UnityEngine;

namespace PirateKings.Framework.Behaviours
{
    public class WheelSegmentIconExchangeEnd : StateMachineBehaviour
    {
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateExit(animator, stateInfo, layerIndex);
            End.SafeInvoke();
        }

        public event Action End;
    }
}
