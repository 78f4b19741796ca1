/*
 * Relays each gift claim report to GiftClaimed subscribers, with the gift data and whether the
 * claim succeeded, through the SafeInvoke extension.
 */
using System;
using JellyTools.Extensions;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Game.Events
{
    public class GiftingEventBus : IGiftingEventBus
    {
        public event Action<GiftData, bool> GiftClaimed;

        public void ReportGiftClaimed(GiftData giftData, bool isSuccess)
        {
            GiftClaimed.SafeInvoke(giftData, isSuccess);
        }
    }
}
