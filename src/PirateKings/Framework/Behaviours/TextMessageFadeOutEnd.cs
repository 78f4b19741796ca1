/*
 * Raises FadeOutEnded when the animator leaves the attached state. This override is the
 * OnStateExit form that also receives an AnimatorControllerPlayable, and the base call is kept.
 */
using System;
using JellyTools.Extensions;
using UnityEngine;
using UnityEngine.Experimental.Director;

namespace PirateKings.Framework.Behaviours
{
    public class TextMessageFadeOutEnd : StateMachineBehaviour
    {
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex,
            AnimatorControllerPlayable controller)
        {
            base.OnStateExit(animator, stateInfo, layerIndex, controller);
            FadeOutEnded.SafeInvoke();
        }

        public event Action FadeOutEnded;
    }
}
