/*
 * Builds one ShareGameLocalizedData when the manager is created and returns that object on every
 * request.
 */
namespace PirateKings.Managers.Language
{
    // The game's texts, shipped in English with the code.
    public class LanguageManager : ILanguageManager
    {
        private readonly ShareGameLocalizedData _shareGameLocalizedData = new ShareGameLocalizedData
        {
            PromoPopupTitle = "Come play with me!",
            PromoPopupText = "Spin the wheel, raid islands and become the richest pirate on the seas!",
            StealTitle = "Treasure raided!",
            StealText = "I just raided a pirate's treasure! Come and try to get it back!",
            AttackShieldTitle = "My cannonball hit a shield!",
            AttackShieldText = "They blocked me this time, but I'll be back. Join the fight!",
            AttackDamageTitle = "Direct hit!",
            AttackDamageShareText = "I just blasted a pirate's island! Think you can stop me?",
            AttackDestroyTitle = "Island wrecked!",
            AttackDestroyText = "I just smashed a pirate's island to pieces! Come and fight me!"
        };

        /// <summary>
        /// This is always the same object. Its setters are public, so a change made by any caller
        /// is seen by every later reader of this manager.
        /// </summary>
        public ShareGameLocalizedData ShareGameLocalizedData
        {
            get { return _shareGameLocalizedData; }
        }
    }
}
