/*
 * Plain settable strings, null until set, arranged as title and text pairs. There is a pair for
 * the promo popup, for a steal, and for an attack that hits a shield, does damage or destroys an
 * island.
 */
namespace PirateKings.Managers.Language
{
    // The share sheet's title and text for each share event.
    public class ShareGameLocalizedData
    {
        public string PromoPopupTitle { get; set; }
        public string PromoPopupText { get; set; }
        public string StealTitle { get; set; }
        public string StealText { get; set; }
        public string AttackShieldTitle { get; set; }
        public string AttackShieldText { get; set; }
        public string AttackDamageTitle { get; set; }
        public string AttackDamageShareText { get; set; }
        public string AttackDestroyTitle { get; set; }
        public string AttackDestroyText { get; set; }
    }
}
