/*
 * Raises Ended when the animator leaves the attached state. The event carries the resource type
 * set in the inspector, so one listener can tell which status-bar update animation finished.
 */
using System;
using JellyTools.Extensions;
using PirateKings.Framework.DataTypes.Store;
using UnityEngine;

namespace PirateKings.Framework.Behaviours
{
    public class PlayerResourcesStatusBarUpdateAnimationEnded : StateMachineBehaviour
    {
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateExit(animator, stateInfo, layerIndex);
            Ended.SafeInvoke(_giftType);
        }

        public event Action<PlayerResourceType> Ended;
        /// <summary>
        /// Set per animator state in the inspector, and passed unchanged to the Ended listeners.
        /// </summary>
        [SerializeField] public PlayerResourceType _giftType;
    }
}
