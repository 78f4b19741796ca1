using System.Collections.Generic;

namespace Web_Service.ServerObjects.DataObjects
{
    // A prize tier: the ranks the operator takes (bounds inclusive) win its gifts; null gifts mark
    // the no-rewards cutoff tier.
    public class TournamentLeaderboardPositionPrize
    {
        public string Name { get; set; }
        public List<TournamentValuableGift> GiftValuablesAmount { get; set; }
        public TournamentLeaderboardPositionOperator PositionOperator { get; set; }
        public int PositionOperatorValue1 { get; set; }
        public int PositionOperatorValue2 { get; set; }
    }
}
