/*
 * One kind of valuable paired with an int amount.
 */
namespace Web_Service.ServerObjects.DataObjects
{
    public class GiftValuableAmountData
    {
        public GiftValuableType Valuable { get; set; }
        public int Amount { get; set; }
    }
}
