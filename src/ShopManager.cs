using System;
using System.Globalization;
using AppStoreStandIn;
using JellyTools.Extensions;
using PirateKings.InAppPurchase;

// The in-app store: prices come from the app store's catalogue, and a purchase the app store was
// paid for is then granted by the game server.
public class ShopManager : JellySingleton<ShopManager, ShopManager>
{
    public override void Init()
    {
    }

    // The amount alone: the popups show the currency code beside it.
    public string GetFormattedPrice(string productId)
    {
        return AppStore.Products[productId].Price.ToString("N2", CultureInfo.InvariantCulture);
    }

    public string GetCurrencyCode(string productId)
    {
        return AppStore.Products[productId].CurrencyCode;
    }

    // With updateBars the shop shows the grant itself, for callers that leave the result to it.
    public void BuyItem(string itemId, InAppType type, PurchaseTriggerType trigger, string placement, Action<InAppPurchaseResponse> onComplete, bool updateBars, string analyticsJson = null)
    {
        switch (AppStore.Purchase(itemId))
        {
            case AppStore.Outcome.Paid:
                JellyServiceLocator.CkmClient.GrantPurchase(itemId, response =>
                {
                    if (updateBars && response.IsValid)
                    {
                        GUIManager.Instance.UpdateCash(response.PlayerState.Cash);
                        SpinBar.Instance.UpdateSpinsBarVisual(response.PlayerState.Spins);
                    }

                    onComplete.SafeInvoke(response);
                });
                break;
            case AppStore.Outcome.Cancelled:
                onComplete.SafeInvoke(new InAppPurchaseResponse { ErrorCode = ErrorCodeType.PurchaseCancelled });
                break;
            default:
                onComplete.SafeInvoke(new InAppPurchaseResponse { ErrorCode = ErrorCodeType.PurchaseFailed });
                break;
        }
    }
}
