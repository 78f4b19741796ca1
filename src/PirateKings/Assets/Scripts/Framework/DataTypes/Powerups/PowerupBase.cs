/*
 * Base for powerups: the type is fixed at construction, and only subclasses can set IsActive.
 */
namespace PirateKings.Assets.Scripts.Framework.DataTypes.Powerups
{
    public abstract class PowerupBase
    {
        protected PowerupBase(PowerupType type)
        {
            Type = type;
        }

        public PowerupType Type { get; }
        public bool IsActive { get; protected set; }
    }
}
