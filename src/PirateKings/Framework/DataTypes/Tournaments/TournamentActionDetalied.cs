/*
 * Two detailed attack kinds: AttackDamage and AttackShield.
 */
namespace PirateKings.Framework.DataTypes.Tournaments
{
    public enum TournamentActionDetalied
    {
        AttackDamage,
        AttackShield
    }
}
