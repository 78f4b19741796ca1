using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses
{
    public class TournamentLeaderboardResponse : ServerResponse
    {
        public TournamentLeaderboard Leaderboard { get; set; }
        public long RemaningTimeInSec { get; set; }

        // Set once the tournament has ended: the player's prize.
        public TournamentGiftInformation GiftInformation { get; set; }
    }
}
