/*
 * Shows a promotional popup for one premium item and turns a tap on its purchase button into a
 * store purchase. Initialize logs the opening, wires the view's close and purchase events plus the
 * Android close-popup event, and fills the view from the ShopManager singleton. It then locks
 * input to UI only and reports the sale as shown to CkmClient. Each of the three handlers ends in
 * CloseView, and OnRemove logs the close, releases the input lock and detaches the Android
 * handler.
 */
using PirateKings.Assets.Scripts.Framework.Views.Popups;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Mediators;
using PirateKings.Input;

namespace PirateKings.Assets.Scripts.Framework.Mediators.Popups
{
    public class TriggeredPromoPopupMediator : BasePopupMediator<TriggeredPromoPopupData>
    {
        [Inject]
        public AndroidInputManager AndroidInputManager { get; set; }

        [Inject]
        public CKMClient CkmClient { get; set; }

        [Inject]
        public TriggeredPromoPopupView PopupView { get; set; }

        [Inject]
        public ILegacyInputManager InputManager { get; set; }

        private InputLockObject _lockObject;

        protected override void Initialize()
        {
            base.Initialize();

            AnalyticsManager.LogPopupOpened(MessagePopup.PopupType.PromotionStore,
                PopupTrigger.None, -1, string.Empty, string.Empty);

            SubscribeToEvents();
            SetupView();
            // The returned lock object is kept in _lockObject because OnRemove must hand that same
            // object back to UnlockInput.
            LockInput();

            ReportSalesShow();
        }

        private void ReportSalesShow()
        {
            CkmClient.ReportSalesShown(PopupData.PremiumItem.SaleType);
        }

        private void SubscribeToEvents()
        {
            PopupView.CloseClicked += PopupViewOnCloseClicked;
            PopupView.PurchaseButtonPressed += PopupViewOnPurchaseButtonPressed;

            // Removing the handler before adding it keeps at most one subscription, so one
            // OnClosePopup event leads to a single CloseView call even if this method runs again.
            AndroidInputManager.OnClosePopup -= AndroidInputManagerOnOnClosePopup;
            AndroidInputManager.OnClosePopup += AndroidInputManagerOnOnClosePopup;
        }

        private bool AndroidInputManagerOnOnClosePopup()
        {
            CloseView(PopupView);

            return true;
        }

        private void SetupView()
        {
            // Price and currency code are both looked up in the shop by the item's ID, so the view
            // shows store values rather than anything carried in PopupData.
            string productDisplayedPrice = JellySingletonHolder<ShopManager, ShopManager>.Instance.GetFormattedPrice(PopupData.PremiumItem.ID);
            string currencyCode = JellySingletonHolder<ShopManager, ShopManager>.Instance.GetCurrencyCode(PopupData.PremiumItem.ID);
            PopupView.SetupView(PopupData.MessageText, productDisplayedPrice, currencyCode, PopupData.PremiumItem.Amount, PopupData.PremiumItem.Type);
        }

        private void LockInput()
        {
            _lockObject = InputManager.LockInput(new InputLockRequest(InputMode.UGuiOnly, name, "Triggered Promo Popup"));
        }

        private void PopupViewOnCloseClicked()
        {
            CloseView(PopupView);
        }

        private void PopupViewOnPurchaseButtonPressed()
        {
            PremiumItem premiumItem = PopupData.PremiumItem;
            // The purchase request is issued before the popup closes, tagged with the
            // PromotionStore trigger type.
            JellySingletonHolder<ShopManager, ShopManager>.Instance.BuyItem(premiumItem.ID, premiumItem.Type, InAppPurchase.PurchaseTriggerType.PromotionStore, string.Empty, null, true);
            CloseView(PopupView);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            AnalyticsManager.LogPopupClosed(MessagePopup.PopupType.PromotionStore,
                AnalyticsManager.ExtraData.Empty, PopupTrigger.None, -1, string.Empty, string.Empty);

            InputManager.UnlockInput(_lockObject);

            AndroidInputManager.OnClosePopup -= AndroidInputManagerOnOnClosePopup;
        }
    }
}
