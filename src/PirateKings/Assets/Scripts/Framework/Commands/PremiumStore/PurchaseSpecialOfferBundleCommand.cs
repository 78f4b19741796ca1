/*
 * Buys the current special offer bundle through the store and keeps the command alive until the
 * whole purchase flow finishes. Execute locks input and starts the purchase for the bundle's
 * package id, and OnPurchaseComplete then branches on the response. A valid purchase reports
 * events, refreshes the on-screen resources, plays the offer animation and, for a one-time offer,
 * marks it as bought; the command ends only when the animation bus raises
 * SpecialOfferAnimationSequenceEnd. A failed purchase shows a popup and fails the command, and a
 * cancelled one releases it; each of these exits unlocks the lock taken in Execute.
 */
using JellyTools;
using PirateKings.Assets.Scripts.Managers;
using PirateKings.Framework.DataTypes.Store;
using PirateKings.FX;
using PirateKings.Framework.Services;
using PirateKings.Assets.Scripts.GUI.TopWoodBar;
using PirateKings.InAppPurchase;
using PirateKings.Input;
using RSG;
using PirateKings.Game.Events;
using strange.extensions.command.impl;

namespace PirateKings.Assets.Scripts.Framework.Commands.PremiumStore
{
    public class PurchaseSpecialOfferBundleCommand : Command
    {
        [Inject]
        public CKMClient CkmClient { get; set; }
        [Inject]
        public ICoroutineService CoroutineService { get; set; }
        [Inject]
        public ITopWoodBar TopBar { get; set; }
        [Inject]
        public IPremiumStoreFxManager StoreFxManager { get; set; }
        [Inject]
        public IPopupManager PopupManager { get; set; }
        [Inject]
        public ILegacyInputManager InputManager { get; set; }
        [Inject]
        public IPirateKingsGameplayEventBus GameplayEvents { get; set; }
        [Inject]
        public IPirateKingsAnimationsEventBus AnimationEvents { get; set; }
        [Inject]
        public ISpecialOfferBundleDataManager SpecialOfferBundleManager { get; set; }

        /// <summary>
        /// Lock handle returned by LockInput, kept so that UnlockInput hands the same object back
        /// on each exit path.
        /// </summary>
        private InputLockObject _inputLock;

        public override void Execute()
        {
            // Retain keeps the command alive after Execute returns, because the purchase result
            // arrives later through OnPurchaseComplete.
            Retain();

            LockInput();
            
            var itemId = SpecialOfferBundleManager.PackageId;
            // OnPurchaseComplete is passed as the result callback, and the bundle analytics JSON
            // from the data manager goes along with the purchase.
            ShopManager.Instance.BuyItem(itemId, InAppType.SpecialOfferBundle, PurchaseTriggerType.Store, string.Empty, OnPurchaseComplete, false, SpecialOfferBundleManager.BundleAnalyticsJson);
        }

        /// <summary>
        /// Success exit, reached through OnSpecialOfferAnimationSequenceEnd after a valid purchase.
        /// </summary>
        private void Success()
        {
            UnlockInput();
            Release();
        }

        private void Error()
        {
            UnlockInput();
            // Fail instead of Release marks the command as failed for the command framework.
            Fail();
        }

        private void Canceled()
        {
            UnlockInput();
            Release();
        }

        private void OnPurchaseComplete(InAppPurchaseResponse response)
        {
            // The loading icon is hidden first, whatever the outcome of the purchase.
            LoadingIcon.Instance.Hide();

            if (response.IsValid)
            {
                GameplayEvents.ReportSpecialOfferPurchased(SpecialOfferBundleManager.BundleItems, SpecialOfferBundleManager.IsOneTimeOffer);
                GameplayEvents.ReportInAppPurchaseComplete(false);

                // Removing before adding leaves the handler subscribed at most once, so Success
                // cannot be triggered twice if this callback runs again.
                AnimationEvents.SpecialOfferAnimationSequenceEnd -= OnSpecialOfferAnimationSequenceEnd;
                AnimationEvents.SpecialOfferAnimationSequenceEnd += OnSpecialOfferAnimationSequenceEnd;

                UpdateUserResourcesAmongTheGame();
                StoreFxManager.PlaySpecialOfferAnimation(SpecialOfferBundleManager.BundleItems,OnSpecialOfferPurchasedAnimationEnded);
                if (SpecialOfferBundleManager.IsOneTimeOffer)
                {
                    SpecialOfferBundleManager.MarkOneTimeOfferBought();
                }
            }
            else if(response.ErrorCode != ErrorCodeType.PurchaseCancelled)
            {
                // Only non-cancel errors reach this branch; a response whose ErrorCode is
                // PurchaseCancelled skips the popup and the event report.
                PopupManager.ShowTextMessage(PirateKingStrings.SimpleTextPopup.PurchaseFailure);
                GameplayEvents.ReportInAppPurchaseComplete(false);
                Error();
            }
            else
            {
                Canceled();
            }
        }

        /// <summary>
        /// Only SlotMachineCoin items are added locally, through SlotMachine; other item types fall
        /// into the empty default case. Spins, cash and shields are instead redrawn from
        /// CkmClient.LatestPlayerImage.
        /// </summary>
        private void UpdateUserResourcesAmongTheGame()
        {
            foreach (var bundleItem in SpecialOfferBundleManager.BundleItems)
            {
                switch(bundleItem.Valuable)
                {
                    case PlayerResourceType.SlotMachineCoin:
                        SlotMachine.Instance.AddCoins(bundleItem.Amount);
                        break;
                    default:
                        break;
                }
            }
            
            SpinBar.Instance.UpdateSpinsBarVisual(CkmClient.LatestPlayerImage.Spins);
            GUIManager.Instance.UpdateCash(CkmClient.LatestPlayerImage.Cash);
            SlotMachine.Instance.ShowAndUpdateButton();
            GUIManager.Instance.UpdateShields(CkmClient.LatestPlayerImage.Shields, false);
        }

        /// <summary>
        /// Completion callback for PlaySpecialOfferAnimation; it only reports the chest animation
        /// end on the bus, and the command finishes later when the bus raises
        /// SpecialOfferAnimationSequenceEnd.
        /// </summary>
        private void OnSpecialOfferPurchasedAnimationEnded()
        {
            AnimationEvents.ReportSpecialOfferChestAnimationEnd();
        }

        private void OnSpecialOfferAnimationSequenceEnd()
        {
            // Unsubscribe before Success so a later sequence-end event does not reach this command
            // after it has been released.
            AnimationEvents.SpecialOfferAnimationSequenceEnd -= OnSpecialOfferAnimationSequenceEnd;
            Success();
        }
        
        #region Input Manager

        private void LockInput()
        {
            // The request uses InputMode.None and is tagged with this class's type name.
            _inputLock = InputManager.LockInput(new InputLockRequest(InputMode.None, GetType().Name, "Play Purchase Animation", true));
        }

        private void UnlockInput()
        {
            InputManager.UnlockInput(_inputLock);
        }

        #endregion
    }
}
