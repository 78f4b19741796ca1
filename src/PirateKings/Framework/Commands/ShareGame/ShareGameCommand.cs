/*
 * Shares the game through the share service, using a localized title and message chosen by the
 * event carried on the injected ShareGameSignal. It first logs the event and records an analytics
 * trigger. It then builds the message from the localized text, a space and the share link taken
 * from the login response variables. Three switches map the same event to an analytics trigger, a
 * title and a text; unlisted events fall back to the menu button trigger and the promo popup
 * strings.
 */
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Signals.ShareGame;
using PirateKings.Managers.Language;
using JellyTools.ShareGame;
using strange.extensions.command.impl;

namespace PirateKings.Framework.Commands.ShareGame
{
    public class ShareGameCommand : Command
    {
        [Inject]
        public ShareGameSignal SourceSignal { get; set; }
        
        [Inject]
        public IShareGameManager ShareService { get; set; }

        [Inject]
        public ILanguageManager LanguageManager { get; set; }

        public override void Execute()
        {
            LogShareGameCommand();

            // All three attack events collapse into the single Attack trigger.
            var analyticsTrigger = GetAnalyticsTrigger(SourceSignal.ShareGameEvent);
            AnalyticsManager.LogShareGame(analyticsTrigger);

            var data = LanguageManager.ShareGameLocalizedData;

            string title = GetShareGameTitle(data);
            string link = LoginResponseContainer.LoginResponse.Variables.share_game_link;
            // The text and link are joined with one space; for example, text T and link L give "T
            // L".
            string msg = string.Format("{0} {1}", GetShareGameText(data), link);
            
            ShareService.ShareMessage(title, msg);
        }

        private void LogShareGameCommand()
        {
            string log = string.Format("ShareGame: [{0}]", SourceSignal.ShareGameEvent);
            Debugger.Log(log, Debugger.LogLevelType.Log);
        }

        /// <summary>
        /// Maps share events to analytics triggers, so MainMenuClick and any unlisted event both
        /// report MenuButton.
        /// </summary>
        private ShareGameTrigger GetAnalyticsTrigger(ShareGameEvent shareGameEvent)
        {
            switch (shareGameEvent)
            {
                case ShareGameEvent.AttackDamage:
                case ShareGameEvent.AttackDestroy:
                case ShareGameEvent.AttackShield:
                    return ShareGameTrigger.Attack;
                case ShareGameEvent.Steal:
                    return ShareGameTrigger.Steal;
                case ShareGameEvent.MainMenuClick:
                    return ShareGameTrigger.MenuButton;
                case ShareGameEvent.PromoPopupClick:
                    return ShareGameTrigger.PromoPopup;
                default:
                    return ShareGameTrigger.MenuButton;
            }
        }

        /// <summary>
        /// MainMenuClick shares the promo popup title. When a new event is added, it needs a case
        /// in this switch and in GetShareGameText to keep title and text matched.
        /// </summary>
        private string GetShareGameTitle(ShareGameLocalizedData data)
        {
            switch (SourceSignal.ShareGameEvent)
            {
                case ShareGameEvent.PromoPopupClick:
                case ShareGameEvent.MainMenuClick:
                    return data.PromoPopupTitle;
                case ShareGameEvent.Steal:
                    return data.StealTitle;
                case ShareGameEvent.AttackShield:
                    return data.AttackShieldTitle;
                case ShareGameEvent.AttackDamage:
                    return data.AttackDamageTitle;
                case ShareGameEvent.AttackDestroy:
                    return data.AttackDestroyTitle;
                default:
                    return data.PromoPopupTitle;
            }
        }

        private string GetShareGameText(ShareGameLocalizedData data)
        {
            switch (SourceSignal.ShareGameEvent)
            {
                case ShareGameEvent.PromoPopupClick:
                case ShareGameEvent.MainMenuClick:
                    return data.PromoPopupText;
                case ShareGameEvent.Steal:
                    return data.StealText;
                case ShareGameEvent.AttackShield:
                    return data.AttackShieldText;
                case ShareGameEvent.AttackDamage:
                    // The attack damage case reads AttackDamageShareText, while the other events
                    // use their plain Text fields.
                    return data.AttackDamageShareText;
                case ShareGameEvent.AttackDestroy:
                    return data.AttackDestroyText;
                default:
                    return data.PromoPopupText;
            }
        }
    }
}
