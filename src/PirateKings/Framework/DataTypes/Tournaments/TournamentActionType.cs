/*
 * Player actions that tournaments tell apart: attack and steal.
 */
namespace PirateKings.Framework.DataTypes.Tournaments
{
    public enum TournamentActionType
    {
        Attack,
        Steal
    }
}
