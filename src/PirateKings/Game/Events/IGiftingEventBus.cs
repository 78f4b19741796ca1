using System;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Game.Events
{
    public interface IGiftingEventBus
    {
        // The gift is null when the claim failed.
        event Action<GiftData, bool> GiftClaimed;

        void ReportGiftClaimed(GiftData giftData, bool isSuccess);
    }
}
