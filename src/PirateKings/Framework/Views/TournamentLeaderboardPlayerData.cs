/*
 * Raw leaderboard entry holding its position and a current-player flag, fed to TournamentViewData.
 */
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Framework.Views
{
    public class TournamentLeaderboardPlayerData
    {
        public int PlayerPosition;
        public TournamentLeaderboardPosition PositionData;
        public bool IsCurrentPlayer;
    }
}
