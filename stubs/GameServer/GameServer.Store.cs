// Stand-in for the game's server: the store products and the special offer the login answer
// carries, and the grant of a purchase the app store was paid for: the product's items are added
// to the player; a one-time offer is then no longer offered, and an offer past its end time is
// no longer on sale.
using System;
using System.Collections.Generic;
using PirateKings.Framework.DataTypes.Store;
using PirateKings.InAppPurchase;
using Web_Service.ServerObjects.DataObjects;

namespace GameServerStandIn
{
    public partial class GameServer
    {
        // What each product of the app store's catalogue grants.
        public Dictionary<string, List<BundleItem>> StoreProducts = new Dictionary<string, List<BundleItem>>
        {
            { "cash_pack_1", new List<BundleItem> { new BundleItem { Valuable = PlayerResourceType.Cash, Amount = 25000 } } },
            { "spins_pack_1", new List<BundleItem> { new BundleItem { Valuable = PlayerResourceType.Spins, Amount = 100 } } },
        };
        // Null: no offer.
        public SpecialOfferBundleData SpecialOffer = new SpecialOfferBundleData
        {
            PackageId = "special_offer_1",
            IsOneTimeOffer = true,
            EndTimeUtc = DateTime.UtcNow.AddDays(1),
            Items = new List<BundleItem>
            {
                new BundleItem { Valuable = PlayerResourceType.Cash, Amount = 100000 },
                new BundleItem { Valuable = PlayerResourceType.Spins, Amount = 50 },
                new BundleItem { Valuable = PlayerResourceType.SlotMachineCoin, Amount = 3 },
            }
        };

        public InAppPurchaseResponse GrantPurchase(string productId)
        {
            Received("GrantPurchase", productId);
            List<BundleItem> items;
            if (SpecialOffer != null && SpecialOffer.PackageId == productId)
            {
                if (SpecialOffer.EndTimeUtc <= DateTime.UtcNow)
                {
                    return Refuse<InAppPurchaseResponse>(ErrorCodeType.InvalidRequest);
                }

                items = SpecialOffer.Items;
                if (SpecialOffer.IsOneTimeOffer)
                {
                    SpecialOffer = null;
                }
            }
            else if (!StoreProducts.TryGetValue(productId, out items))
            {
                return Refuse<InAppPurchaseResponse>(ErrorCodeType.InvalidRequest);
            }

            foreach (BundleItem item in items)
            {
                AddValuable(ToValuable(item.Valuable), item.Amount);
            }

            return Answer(new InAppPurchaseResponse());
        }

        private static GiftValuableType ToValuable(PlayerResourceType resource)
        {
            switch (resource)
            {
                case PlayerResourceType.Cash:
                    return GiftValuableType.Cash;
                case PlayerResourceType.Spins:
                    return GiftValuableType.Spins;
                case PlayerResourceType.Shields:
                    return GiftValuableType.Shield;
                default:
                    return GiftValuableType.SlotCoin;
            }
        }
    }
}
