using System.Collections.Generic;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Framework.Signals.Tournaments
{
    /// <summary>
    /// The finished tournament to claim and the prizes it gives (null when none were won).
    /// </summary>
    public class ClaimTournamentGiftSignalParam
    {
        public string TournamentId { get; set; }
        public List<TournamentValuableGift> GiftsList { get; set; }
    }
}
