namespace PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ConcretePowerups
{
    // Doubles the cash of attacks while active; switched off once the player is back at the wheel.
    public class DoubleHitPowerup : TimedPowerup
    {
        public DoubleHitPowerup() : base(PowerupType.DoubleHit)
        {
        }
    }
}
