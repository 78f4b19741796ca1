/*
 * Row data for the tournament leaderboard list, either a player entry or a prize tier, plus a
 * comparer that orders rows by score.
 */
using System.Collections.Generic;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Framework.Views
{
    public class TournamentViewData
    {
        /// <summary>
        /// Only position data and rank are copied; PlayerTierId starts at 0, PrizeTierViewData at
        /// null and IsCurrentPlayer at false until set.
        /// </summary>
        public TournamentViewData(TournamentLeaderboardPlayerData leaderboardPlayerData)
        {
            LeaderboardPositionData = leaderboardPlayerData.PositionData;
            PlayerRank = leaderboardPlayerData.PlayerPosition;
        }

        public TournamentLeaderboardPosition LeaderboardPositionData { get; private set; }

        public int PlayerRank { get; set; }

        public int PlayerTierId { get; set; }

        public TournamentPrizeTierViewData PrizeTierViewData { get; set; }

        public bool IsCurrentPlayer { get; set; }

        public class TournamentViewDataComparer : IComparer<TournamentViewData>
        {
            /// <summary>
            /// Null entries sort last. Equal scores compare as equal, and higher scores sort after
            /// lower ones, giving ascending order by score.
            /// </summary>
            public int Compare(TournamentViewData left, TournamentViewData right)
            {
                // If both arguments are null, this still returns 1.
                if (left == null)
                {
                    return 1;
                }

                if (right == null)
                {
                    return -1;
                }

                // Every non-null row must have LeaderboardPositionData, because both scores are
                // read here.
                if (left.LeaderboardPositionData.Score == right.LeaderboardPositionData.Score)
                {
                    return 0;
                }

                // Equality is handled above, so this acts as greater-than: 20 against 10 gives 1,
                // and 10 against 20 gives -1.
                if (left.LeaderboardPositionData.Score >= right.LeaderboardPositionData.Score)
                {
                    return 1;
                }

                return -1;
            }
        }
    }
}
