using System;
using JellyTools.Extensions;

namespace PirateKings.Assets.Scripts.Framework.DataTypes.Powerups
{
    // Active for a time of engine time from its activation, or until deactivated.
    public abstract class TimedPowerup : PowerupBase
    {
        // Counts activations, so the time-out of an earlier one does not stop a later one.
        private int _activation;

        protected TimedPowerup(PowerupType type) : base(type)
        {
        }

        public event Action<PowerupType> Activated;
        public event Action<PowerupType> Stopped;

        public void Activate(float durationSecs)
        {
            var activation = ++_activation;
            IsActive = true;
            Activated.SafeInvoke(Type);
            JellyServiceLocator.CoroutineService.WaitFor(() =>
            {
                if (activation == _activation)
                {
                    Deactivate();
                }
            }, durationSecs);
        }

        public void Deactivate()
        {
            if (!IsActive)
            {
                return;
            }

            _activation++;
            IsActive = false;
            Stopped.SafeInvoke(Type);
        }
    }
}
