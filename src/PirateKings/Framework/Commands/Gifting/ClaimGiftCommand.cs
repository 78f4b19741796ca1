/*
 * Asynchronous StrangeIoC command that claims one gift by id. Execute sends the claim through
 * CKMClient and retains the command until the response callback either releases it or fails it. A
 * claim succeeds only if the response is valid and the gift manager already holds data for the
 * gift id in the response. On success, the gift is marked claimed, the gifting bus is notified,
 * the matching parts of the UI are refreshed, and the claim is logged to analytics. On failure,
 * the bus is told with a null gift.
 */
using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses;
using PirateKings.Game.Events;
using PirateKings.Managers.Gifting;
using strange.extensions.command.impl;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Framework.Commands.Gifting
{
    public class ClaimGiftCommand : Command
    {
        public ClaimGiftCommand(string giftId)
        {
            _giftId = giftId;
        }

        public override void Execute()
        {
            CkmClient.ClaimGift(_giftId, HandleClaimGiftResponse);
            // Retain keeps the command alive after Execute returns. Without it, StrangeIoC would
            // release the command before the response arrives. ClaimSuccess or ClaimFailed ends it
            // later.
            Retain();
        }

        private void ClaimSuccess(GiftData giftData)
        {
            GiftingEvents.ReportGiftClaimed(giftData, isSuccess: true);
            UpdatePlayerData(giftData);
            // The last argument is true only for gifts whose source is Tournament.
            AnalyticsManager.LogGiftClaimed(
                giftData.GiftId,
                giftData.Valuables,
                giftData.From.PlayerId,
                giftData.Source == GiftData.SourceType.Tournament);
            Release();
        }

        private void ClaimFailed()
        {
            GiftingEvents.ReportGiftClaimed(null, false);
            Fail();
        }

        /// <summary>
        /// The gift is looked up by the id in the response, not by _giftId. If the response is
        /// invalid, or the id is unknown to the gifting manager, the claim is treated as a failure.
        /// </summary>
        private void HandleClaimGiftResponse(ClaimGiftResponse response)
        {
            if (response.IsValid)
            {
                GiftData gift;
                if (GiftingManager.TryGetGiftData(response.GiftId, out gift))
                {
                    gift.IsClaimed = true;
                    ClaimSuccess(gift);
                    return;
                }
            }

            ClaimFailed();
        }

        /// <summary>
        /// Each valuable in the gift updates its own display. Cash and spins are redrawn from the
        /// latest player image totals rather than by adding the gifted amount. Slot coins are added
        /// by their amount. A shield triggers the wheel shield's wooden-chest handling. Any other
        /// valuable type is skipped.
        /// </summary>
        private void UpdatePlayerData(GiftData gift)
        {
            foreach (var valuablesAmountData in gift.Valuables)
            {
                switch (valuablesAmountData.Valuable)
                {
                    case GiftValuableType.Cash:
                        JellySingletonHolder<GUIManager, GUIManager>.Instance.UpdateCash(
                            CkmClient.LatestPlayerImage.Cash,
                            true, false);
                        break;

                    case GiftValuableType.Spins:
                        JellySingletonHolder<SpinBar, SpinBar>.Instance.UpdateSpinsBarVisual(
                            CkmClient.LatestPlayerImage.Spins);
                        break;

                    case GiftValuableType.SlotCoin:
                        JellySingletonHolder<SlotMachine, SlotMachine>.Instance.AddCoins(valuablesAmountData.Amount);
                        break;

                    case GiftValuableType.Shield:
                        JellySingletonHolder<IWheelAnimationManager, WheelAnimationManager>.Instance.Shield
                            .OnRecivedFromWoodenChest();
                        break;
                }
            }
        }

        [Inject]
        public CKMClient CkmClient { get; set; }

        [Inject]
        public IGiftingEventBus GiftingEvents { get; set; }

        [Inject]
        public IGiftingManager GiftingManager { get; set; }

        private readonly string _giftId;
    }
}
