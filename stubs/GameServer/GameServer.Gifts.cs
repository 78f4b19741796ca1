// Stand-in for the game's server: the player's unclaimed gifts. Claiming one adds its valuables to
// the player and removes it.
using System;
using System.Collections.Generic;
using System.Linq;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses;
using Web_Service.ServerObjects.DataObjects;

namespace GameServerStandIn
{
    public partial class GameServer
    {
        public int SlotCoins;
        public List<GiftData> Gifts = new List<GiftData>
        {
            new GiftData
            {
                GiftId = "gift-1",
                From = new GiftSenderData { PlayerId = "key-blackbeard" },
                Source = GiftData.SourceType.Friend,
                Valuables = new List<GiftValuableAmountData> { new GiftValuableAmountData { Valuable = GiftValuableType.Spins, Amount = 10 } },
            },
            new GiftData
            {
                GiftId = "gift-2",
                From = new GiftSenderData { PlayerId = "key-anne" },
                Source = GiftData.SourceType.Friend,
                Valuables = new List<GiftValuableAmountData> { new GiftValuableAmountData { Valuable = GiftValuableType.Cash, Amount = 25000 } },
            },
        };

        public GetGiftDataResponse GetGiftData()
        {
            Received("GetGiftData");
            return Answer(new GetGiftDataResponse { Gifts = Gifts.ToList() });
        }

        public ClaimGiftResponse ClaimGift(string giftId)
        {
            Received("ClaimGift", giftId);
            GiftData gift = Gifts.Find(g => g.GiftId == giftId);
            if (gift == null)
            {
                return Refuse<ClaimGiftResponse>(ErrorCodeType.InvalidRequest);
            }

            Gifts.Remove(gift);
            foreach (GiftValuableAmountData valuable in gift.Valuables)
            {
                AddValuable(valuable.Valuable, valuable.Amount);
            }

            return Answer(new ClaimGiftResponse { GiftId = giftId });
        }

        // Shields go up to the most the player can hold.
        private void AddValuable(GiftValuableType valuable, int amount)
        {
            switch (valuable)
            {
                case GiftValuableType.Cash:
                    Player.Cash += amount;
                    break;
                case GiftValuableType.Spins:
                    Spins += amount;
                    break;
                case GiftValuableType.SlotCoin:
                    SlotCoins += amount;
                    break;
                case GiftValuableType.Shield:
                    Player.Shields = Math.Min(Player.Shields + amount, MaxShields);
                    break;
            }
        }
    }
}
