/*
 * Kinds of powerup; DoubleHit is the only value.
 */
namespace PirateKings.Assets.Scripts.Framework.DataTypes.Powerups
{
    public enum PowerupType
    {
        DoubleHit
    }
}
