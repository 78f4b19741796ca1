/*
 * Keeps a used-spins animation in the mode that matches one timed powerup. Start reads whether the
 * configured powerup is active and switches to powerup or regular mode, then follows its Activated
 * and Stopped events until the object is destroyed. Subscribe and unsubscribe each fetch the
 * powerup again from the powerup manager and cast it to TimedPowerup.
 */
namespace PirateKings.Assets.Scripts.Framework.Controllers.SpecialWheel
{
    using JellyTools;
    using JellyTools.Extensions;
    using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
    using PirateKings.Framework.Behaviours;
    using PirateKings.Framework.Services;
    using UnityEngine;
    public class UsedSpinsAmountController : MonoBehaviour
    {
        [SerializeField]
        private ShowUsedSpinsAmountAnimation _regularAnimation;
        /// <summary>
        /// The powerup whose state selects the animation mode; the casts below require it to
        /// resolve to a TimedPowerup.
        /// </summary>
        [SerializeField]
        private PowerupType _triggerPowerup;

        private void Start()
        {
            IPowerupManager powerupManager = JellyServiceLocator.PowerupManager;
            TimedPowerup triggerPowerup = (TimedPowerup)powerupManager.GetPowerUp(_triggerPowerup);

            if (triggerPowerup.IsActive)
            {
                TurnOnPoweruppedUsedSpinsAnimation();
            }
            else
            {
                TurnOnRegularUsedSpinsAnimation();
            }

            SubscribeToPowerupEvents();
        }

        private void OnDestroy()
        {
            UnsubscribeFromPowerupEvents();
        }

        private void SubscribeToPowerupEvents()
        {
            IPowerupManager powerupManager = JellyServiceLocator.PowerupManager;
            TimedPowerup triggerPowerup = (TimedPowerup)powerupManager.GetPowerUp(_triggerPowerup);
            // Removing before adding keeps exactly one subscription per handler.
            triggerPowerup.Activated -= OnPowerupActivated;
            triggerPowerup.Activated += OnPowerupActivated;

            triggerPowerup.Stopped -= OnPowerupStopped;
            triggerPowerup.Stopped += OnPowerupStopped;
        }

        private void UnsubscribeFromPowerupEvents()
        {
            IPowerupManager powerupManager = JellyServiceLocator.PowerupManager;
            TimedPowerup triggerPowerup = (TimedPowerup)powerupManager.GetPowerUp(_triggerPowerup);
            triggerPowerup.Activated -= OnPowerupActivated;

            triggerPowerup.Stopped -= OnPowerupStopped;
        }

        private void OnPowerupStopped(PowerupType powerupType)
        {
            // The event carries a powerup type, so any type other than _triggerPowerup is ignored.
            if (powerupType != _triggerPowerup)
            {
                return;
            }

            TurnOnRegularUsedSpinsAnimation();
        }

        private void OnPowerupActivated(PowerupType powerupType)
        {
            if (powerupType != _triggerPowerup)
            {
                return;
            }

            TurnOnPoweruppedUsedSpinsAnimation();
        }

        private void TurnOnPoweruppedUsedSpinsAnimation()
        {
            _regularAnimation.SwitchToPowerupMode();
        }

        private void TurnOnRegularUsedSpinsAnimation()
        {
            _regularAnimation.SwitchToRegularMode();
        }

    }
}
