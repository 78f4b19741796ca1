/*
 * An immutable set of four strings, all fixed by the constructor. AnalyticsManager.LogStoreOpen
 * sends them as the button, promo popup extra data, special offer name and remaining time fields.
 */
namespace PirateKings.Assets.Scripts.Analytics
{
    // What the store-open event reports.
    public class PremiumStoreAnalytics
    {
        public PremiumStoreAnalytics(string buttonUsedToOpenStore, string promoPopupExtraData, string specialOfferName,
            string remainingTime)
        {
            ButtonUsedToOpenStore = buttonUsedToOpenStore;
            PromoPopupExtraData = promoPopupExtraData;
            SpecialOfferName = specialOfferName;
            RemainingTime = remainingTime;
        }

        public string ButtonUsedToOpenStore { get; private set; }
        public string PromoPopupExtraData { get; private set; }
        public string SpecialOfferName { get; private set; }
        /// <summary>
        /// Kept as text, so it is sent exactly as the caller formatted it.
        /// </summary>
        public string RemainingTime { get; private set; }
    }
}
