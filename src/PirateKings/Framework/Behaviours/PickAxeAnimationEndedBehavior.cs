/*
 * Raises PickAxeAnimationEnded when the animator exits the state this behaviour is attached to,
 * signalling that the pick-axe animation has finished.
 */
using System;
using JellyTools.Extensions;
using UnityEngine;

namespace PirateKings.Framework.Behaviours
{
    public class PickAxeAnimationEndedBehavior : StateMachineBehaviour
    {
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            PickAxeAnimationEnded.SafeInvoke();
        }

        public event Action PickAxeAnimationEnded;
    }
}
