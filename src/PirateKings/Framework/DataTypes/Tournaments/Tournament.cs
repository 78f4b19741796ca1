/*
 * A tournament as the client holds it: ids, the player's score and entry threshold, time left,
 * state and actions. The two computed flags are worked out from those values on every read.
 */
using System.Collections.ObjectModel;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Framework.DataTypes.Tournaments
{
    public class Tournament
    {
        public string Id { get; set; }
        public string LeaderboardId { get; set; }
        public long CurrentPlayerScore { get; set; }
        /// <summary>
        /// TournamentsService rewrites this on each lookup from the end moment it recorded at fetch
        /// time.
        /// </summary>
        public long RemainingSeconds { get; set; }
        public TournamentStateType State { get; set; }
        public int MinScoreForEntry { get; set; }
        public ReadOnlyCollection<TournamentAction> Actions { get; set; }

        // Points earned since the tournament counter last showed them.
        public double UnconsumedPointsAmount { get; set; }

        public bool IsEligibleForTournament
        {
            // Inclusive: a score equal to the minimum, e.g. 100 of 100, is eligible.
            get { return CurrentPlayerScore >= MinScoreForEntry; }
        }

        public bool HasUnconsumedPoints
        {
            get { return UnconsumedPointsAmount > 0; }
        }
    }
}
