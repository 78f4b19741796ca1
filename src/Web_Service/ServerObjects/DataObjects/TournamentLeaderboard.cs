using System.Collections.Generic;

namespace Web_Service.ServerObjects.DataObjects
{
    public class TournamentLeaderboard
    {
        // Ordered by score, best first: the index is the rank minus one.
        public List<TournamentLeaderboardPosition> Positions { get; set; }
        public List<TournamentLeaderboardPositionPrize> LeaderBoardPositionPrize { get; set; }
    }
}
