using System;

namespace PirateKings.Assets.Scripts.Framework.Views.Controller
{
    /// <summary>
    /// An animator state and what to call when the animator leaves it and when it reaches it;
    /// either callback may be null.
    /// </summary>
    public class AnimatorEventTriggerData
    {
        public AnimatorEventTriggerData(string stateName, Action onStateExit, Action onStateEnter)
        {
            StateName = stateName;
            OnStateExit = onStateExit;
            OnStateEnter = onStateEnter;
        }

        public string StateName { get; private set; }
        public Action OnStateExit { get; private set; }
        public Action OnStateEnter { get; private set; }
    }
}
