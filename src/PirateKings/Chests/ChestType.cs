/*
 * Kinds of chest: avatar and wooden.
 */
namespace PirateKings.Chests
{
    public enum ChestType
    {
        Avatar,
        Wooden
    }
}
