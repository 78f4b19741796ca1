using System.Collections.Generic;
using System.Linq;

namespace Web_Service.ServerObjects.DataObjects
{
    public class TournamentGiftInformation
    {
        // Empty when the player ended in no prize tier.
        public List<TournamentValuableGift> EndedTournamentPrize { get; set; }

        // For analytics, e.g. [{"Valuable":"Cash","Amount":1000}]
        public string GetEndedTournamentPrizeJson()
        {
            return "[" + string.Join(",", EndedTournamentPrize.Select(g =>
                "{\"Valuable\":\"" + g.Valuable + "\",\"Amount\":" + g.Amount + "}")) + "]";
        }
    }
}
