/*
 * Resources a player can hold: cash, spins, shields and slot machine coins.
 */
namespace PirateKings.Framework.DataTypes.Store
{
    public enum PlayerResourceType
    {
        Cash,
        Spins,
        Shields,
        SlotMachineCoin
    }
}
