/*
 * A kind of valuable paired with an int amount, for tournament gifts.
 */
namespace Web_Service.ServerObjects.DataObjects
{
    public class TournamentValuableGift
    {
        public GiftValuableType Valuable { get; set; }
        public int Amount { get; set; }
    }
}
