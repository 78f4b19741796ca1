/*
 * Where a purchase starts: the store, a promotion store or a promotion upsell.
 */
namespace PirateKings.InAppPurchase
{
    public enum PurchaseTriggerType
    {
        Store,
        PromotionStore,
        PromotionUpsell
    }
}
