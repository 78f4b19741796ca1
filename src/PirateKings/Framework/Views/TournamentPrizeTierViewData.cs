/*
 * Tier id, name and prize list for a prize-tier row.
 */
using System.Collections.Generic;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Framework.Views
{
    public class TournamentPrizeTierViewData
    {
        public int TierId { get; set; }

        public string TierName { get; set; }

        /// <summary>
        /// Null marks a tier without rewards, which the leaderboard item draws as the no-rewards
        /// line.
        /// </summary>
        public IList<TournamentValuableGift> Prizes { get; set; }

        public TournamentPrizeTierViewData(int tierId, string tierName, IList<TournamentValuableGift> prizes)
        {
            TierId = tierId;
            TierName = tierName;
            Prizes = prizes;
        }
    }
}
