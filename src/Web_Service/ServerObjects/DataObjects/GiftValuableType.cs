/*
 * Kinds of valuable: cash, spins, slot coins and shields.
 */
namespace Web_Service.ServerObjects.DataObjects
{
    public enum GiftValuableType
    {
        Cash,
        Spins,
        SlotCoin,
        Shield
    }
}
