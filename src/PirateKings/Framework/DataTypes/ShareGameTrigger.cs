/*
 * Where a share-game action starts: attack, steal, menu button or promo popup.
 */
namespace PirateKings.Framework.DataTypes
{
    public enum ShareGameTrigger
    {
        Attack,
        Steal,
        MenuButton,
        PromoPopup
    }
}
