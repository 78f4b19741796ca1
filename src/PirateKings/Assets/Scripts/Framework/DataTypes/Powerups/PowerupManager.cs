/*
 * Holds one shared powerup instance per type, created along with the manager, so GetPowerUp
 * returns the same object on every call.
 */
using System.Collections.Generic;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ConcretePowerups;

namespace PirateKings.Assets.Scripts.Framework.DataTypes.Powerups
{
    public class PowerupManager : IPowerupManager
    {
        private readonly Dictionary<PowerupType, PowerupBase> _powerups = new Dictionary<PowerupType, PowerupBase>
        {
            { PowerupType.DoubleHit, new DoubleHitPowerup() }
        };

        public PowerupBase GetPowerUp(PowerupType type)
        {
            // Throws KeyNotFoundException for a type with no entry; DoubleHit is the only key.
            return _powerups[type];
        }
    }
}
