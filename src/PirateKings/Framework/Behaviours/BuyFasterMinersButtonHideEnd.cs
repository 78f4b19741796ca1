/*
 * Raises ButtonIsHidden when the animator leaves the state this behaviour is attached to. A
 * listener can use it to learn that the hide animation of the faster-miners button has finished.
 */
using System;
using JellyTools.Extensions;
using UnityEngine;

namespace PirateKings.Framework.Behaviours
{
    public class BuyFasterMinersButtonHideEnd : StateMachineBehaviour
    {
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateExit(animator, stateInfo, layerIndex);
            ButtonIsHidden.SafeInvoke();
        }

        public event Action ButtonIsHidden;
    }
}
