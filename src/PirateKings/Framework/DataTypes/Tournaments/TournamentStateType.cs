/*
 * Tournament life cycle: running, finished but unclaimed, then claimed; TournamentsService moves
 * it forward.
 */
namespace PirateKings.Framework.DataTypes.Tournaments
{
    public enum TournamentStateType
    {
        Running,
        FinishedNotClaimed,
        Claimed
    }
}
