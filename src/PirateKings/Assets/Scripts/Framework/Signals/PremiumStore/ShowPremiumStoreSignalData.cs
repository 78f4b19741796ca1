namespace PirateKings.Assets.Scripts.Framework.Signals.PremiumStore
{
    /// <summary>
    /// Where the store was opened from, for the store-open analytics.
    /// </summary>
    public class ShowPremiumStoreSignalData
    {
        public ShowPremiumStoreSignalData(string buttonUsedToOpenStore, string promoPopupExtraData)
        {
            ButtonUsedToOpenStore = buttonUsedToOpenStore;
            PromoPopupExtraData = promoPopupExtraData;
        }

        public string ButtonUsedToOpenStore { get; private set; }

        /// <summary>
        /// The promo popup's extra data when the store was opened from one.
        /// </summary>
        public string PromoPopupExtraData { get; private set; }
    }
}
