/*
 * Logs analytics for opening the premium store and then shows the store in the top wood bar. The
 * signal data given to the constructor supplies the button and promo information. The special
 * offer name and its formatted remaining time are filled in only when the bundle manager reports
 * an offer and a time limit; otherwise both stay empty strings. The same data object is then
 * passed to TopWoodBar.Show.
 */
using PirateKings.Assets.Scripts.Analytics;
using PirateKings.Assets.Scripts.Framework.Helpers;
using PirateKings.Assets.Scripts.Framework.Signals.PremiumStore;
using PirateKings.Assets.Scripts.GUI.TopWoodBar;
using PirateKings.Assets.Scripts.Managers;
using PirateKings.Framework.Helpers;
using strange.extensions.command.impl;

namespace PirateKings.Assets.Scripts.Framework.Commands.PremiumStore
{
    public class ShowPremiumStoreCommand : Command
    {
        [Inject]
        public ITopWoodBar TopWoodBar { get; set; }
        [Inject]
        public ISpecialOfferBundleDataManager SpecialOfferBundleManager { get; set; }

        /// <summary>
        /// Signal payload set once by the constructor; it is used both for the analytics record and
        /// as the data for TopWoodBar.Show.
        /// </summary>
        private readonly ShowPremiumStoreSignalData _data;

        public ShowPremiumStoreCommand(ShowPremiumStoreSignalData data)
        {
            _data = data;
        }

        public override void Execute()
        {
            var specialOfferName = string.Empty;
            if (SpecialOfferBundleManager.HasSpecialOffer)
            {
                specialOfferName = SpecialOfferBundleManager.PackageId;
            }

            var remainingTime = string.Empty;
            if (SpecialOfferBundleManager.IsTimeLimited)
            {
                // Remaining seconds from the bundle manager are turned into display text by the
                // shared timer format helper.
                remainingTime = TimersTimeDefaultFormatHelper.GetFormatedTime(SpecialOfferBundleManager.CalculateRemainingTimeSeconds());
            }

            var premiumStoreAnalytics = new PremiumStoreAnalytics(_data.ButtonUsedToOpenStore, _data.PromoPopupExtraData, 
                specialOfferName, remainingTime);
            AnalyticsManager.LogStoreOpen(premiumStoreAnalytics);

            // Analytics are logged before the store is shown.
            TopWoodBar.Show(TopWoodBarContentType.PremiumStore, data: _data);
        }
    }
}
