/*
 * States of the tournament popup, with Unknown as the default first value.
 */
namespace PirateKings.Framework.Views
{
    public enum TournamentPopupStateType
    {
        Unknown,
        LeaderboardLocked,
        LeaderboardOpen,
        ExplanationOpen,
        ClaimViewOpen
    }
}
