/*
 * Looks up the single powerup object kept for a given powerup type.
 */
namespace PirateKings.Assets.Scripts.Framework.DataTypes.Powerups
{
    public interface IPowerupManager
    {
        PowerupBase GetPowerUp(PowerupType type);
    }
}
