namespace PirateKings.InAppPurchase
{
    // The end of a purchase: valid once paid and granted; a purchase left unpaid has ErrorCode
    // PurchaseCancelled.
    public class InAppPurchaseResponse : ServerResponse
    {
    }
}
