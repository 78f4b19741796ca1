// Stand-in for the app store's in-app purchasing: a product catalogue with prices and currency
// codes, and purchases that stay unpaid (cancelled) unless a test sets a product's outcome.
using System.Collections.Generic;

namespace AppStoreStandIn
{
    public static class AppStore
    {
        public enum Outcome
        {
            Cancelled,
            Paid,
            Failed
        }

        public class Product
        {
            public decimal Price;
            public string CurrencyCode;
        }

        public static readonly Dictionary<string, Product> Products = new Dictionary<string, Product>();

        // The product ids of the purchases asked for, in order.
        public static readonly List<string> PurchaseRequests = new List<string>();

        private static readonly Dictionary<string, Outcome> Outcomes = new Dictionary<string, Outcome>();

        static AppStore()
        {
            Reset();
        }

        // The catalogue holds the game server's store products (GameServer.StoreProducts).
        public static void Reset()
        {
            Products.Clear();
            PurchaseRequests.Clear();
            Outcomes.Clear();
            Products["cash_pack_1"] = new Product { Price = 4.99m, CurrencyCode = "USD" };
            Products["spins_pack_1"] = new Product { Price = 9.99m, CurrencyCode = "USD" };
            Products["special_offer_1"] = new Product { Price = 19.99m, CurrencyCode = "USD" };
        }

        public static void SetPurchaseOutcome(string productId, Outcome outcome)
        {
            Outcomes[productId] = outcome;
        }

        public static Outcome Purchase(string productId)
        {
            PurchaseRequests.Add(productId);
            Outcome outcome;
            return Outcomes.TryGetValue(productId, out outcome) ? outcome : Outcome.Cancelled;
        }
    }
}
