/*
 * What opened a tournament popup; the promo popup is the only value.
 */
namespace PirateKings.Framework.DataTypes.Tournaments
{
    public enum TournamentPopupTrigger
    {
        PromoPopup
    }
}
