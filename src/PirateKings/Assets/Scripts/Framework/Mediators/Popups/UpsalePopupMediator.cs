/*
 * Shows an upsell offer built from an original product, an upsale product and an upsale item, and
 * buys the upsale item when the purchase button is pressed. Initialize logs the opening, wires the
 * view's close and purchase events and the Android close-popup event, fills the view, then locks
 * input to UI only. All three handlers end in CloseView, and OnRemove logs the close, releases the
 * lock and drops the Android handler.
 */
using PirateKings.Input;
using PirateKings.Assets.Scripts.Framework.Views.Popups;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Mediators;

namespace PirateKings.Assets.Scripts.Framework.Mediators.Popups
{
    public class UpsalePopupMediator : BasePopupMediator<UpsalePopupData>
    {
        [Inject]
        public AndroidInputManager AndroidInputManager { get; set; }
        
        [Inject]
        public UpsalePopupView UpsalePopupView { get; set; }

        [Inject]
        public ILegacyInputManager InputManager { get; set; }

        private InputLockObject _lockObject;
        
        protected override void Initialize()
        {
            base.Initialize();

            AnalyticsManager.LogPopupOpened(MessagePopup.PopupType.PromotionUpsell,
                PopupTrigger.None, -1, string.Empty, string.Empty);
            
            SubscribeToEvents();
            SetupView();
            LockInput();
        }

        private void LockInput()
        {
            // The lock object is stored so OnRemove can release exactly this lock.
            _lockObject = InputManager.LockInput(new InputLockRequest(InputMode.UGuiOnly, name, "Upsale Popup"));
        }

        private void SetupView()
        {
            string originalProductDisplayedPrice = JellySingletonHolder<ShopManager, ShopManager>.Instance.GetFormattedPrice(PopupData.OriginalProduct.ID);
            string upsaleProductDisplayedPrice = JellySingletonHolder<ShopManager, ShopManager>.Instance.GetFormattedPrice(PopupData.UpsaleProduct.ID);
            // The message identifier comes from the server variables in the login response, not
            // from PopupData, so it does not vary with the popup data.
            string productMsgId = LoginResponseContainer.LoginResponse.Variables.upsale_msg;
            
            // Only the upsale price is paired with a currency code, and that code is taken from
            // PopupData rather than the shop; the original product's price is passed as formatted
            // text alone.
            UpsalePopupView.SetupView(productMsgId, upsaleProductDisplayedPrice,
                PopupData.UpsaleProduct.CurrencyCode, originalProductDisplayedPrice,
                PopupData.UpsaleItem.Amount, PopupData.UpsaleItem.Type);
        }

        private void SubscribeToEvents()
        {
            UpsalePopupView.CloseClicked += UpsalePopupViewOnCloseClicked;
            UpsalePopupView.PurchaseButtonPressed += UpsalePopupViewOnPurchaseButtonPressed;
            
            // Remove-then-add keeps the handler attached at most once.
            AndroidInputManager.OnClosePopup -= AndroidInputManagerOnOnClosePopup;
            AndroidInputManager.OnClosePopup += AndroidInputManagerOnOnClosePopup;
        }
        
        private bool AndroidInputManagerOnOnClosePopup()
        {
            CloseView(UpsalePopupView);

            return true;
        }

        private void UpsalePopupViewOnCloseClicked()
        {
            CloseView(UpsalePopupView);
        }

        private void UpsalePopupViewOnPurchaseButtonPressed()
        {
            // The item bought is UpsaleItem, not OriginalProduct or UpsaleProduct, and the
            // purchase is tagged PromotionUpsell.
            PremiumItem premiumItem = PopupData.UpsaleItem;
            JellySingletonHolder<ShopManager, ShopManager>.Instance.BuyItem(premiumItem.ID, premiumItem.Type, InAppPurchase.PurchaseTriggerType.PromotionUpsell, string.Empty, null, true);
            CloseView(UpsalePopupView);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            
            AnalyticsManager.LogPopupClosed(MessagePopup.PopupType.PromotionUpsell,
                AnalyticsManager.ExtraData.Empty, PopupTrigger.None, -1, string.Empty, string.Empty);
            
            InputManager.UnlockInput(_lockObject);
            
            AndroidInputManager.OnClosePopup -= AndroidInputManagerOnOnClosePopup;
        }
    }
}
