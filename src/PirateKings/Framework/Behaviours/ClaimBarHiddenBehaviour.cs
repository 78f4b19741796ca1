/*
 * Relays the animator's entry to and exit from the claim bar's hidden state as two events.
 * Listeners can react when the bar becomes hidden and again when it starts to show.
 */
using System;
using JellyTools.Extensions;
using UnityEngine;

namespace PirateKings.Framework.Behaviours
{
    public class ClaimBarHiddenBehaviour : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            StateEntered.SafeInvoke();
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            StateExited.SafeInvoke();
        }

        public event Action StateEntered;

        public event Action StateExited;
    }
}
