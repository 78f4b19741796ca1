/*
 * Plays a bundle-purchase animation for one to four items. PlayPurchasedAnimation picks the layout
 * and item trigger by item count, configures the layout and fires the chest trigger;
 * ShowPurchasedItems later fires the stored item trigger. The events report the start, the chest
 * opening and the end, with the end relayed from a SpecialOfferBundlePurchaseAnimationEnd
 * behaviour on the animator. PlayPurchasedAnimation must run before ShowPurchasedItems or
 * HidePurchasedItems, because they use the layout and trigger it stores.
 */
namespace PirateKings.Framework.Controllers.Store
{
    using System;
    using System.Collections.Generic;
    using JellyTools;
    using JellyTools.Extensions;
    using PirateKings.Assets.Scripts.Framework.DataTypes.Store;
    using PirateKings.Framework.Behaviours;
    using PirateKings.Framework.DataTypes.Store;
    using UnityEngine;

    [RequireComponent(typeof(Animator))]
    public class BundlePurchasedAnimationController : MonoBehaviour
    {
        /// <summary>
        /// Animator trigger parameter names; they must match the parameters in the animator
        /// controller.
        /// </summary>
        private const string PLAY_ONE_ITEM_TRIGGER_NAME = "play_one_item_purchased";
        private const string PLAY_TWO_ITEMS_TRIGGER_NAME = "play_two_item_purchased";
        private const string PLAY_THREE_ITEMS_TRIGGER_NAME = "play_three_item_purchased";
        private const string PLAY_FOUR_ITEMS_TRIGGER_NAME = "play_four_item_purchased";
        private const string PLAY_CHEST_ANIMATION_TRIGGER_NAME = "play_chest_animation";

        [SerializeField]
        private StoreBundleItemsLayout _oneItemLayout;
        [SerializeField]
        private StoreBundleItemsLayout _twoItemsLayout;
        [SerializeField]
        private StoreBundleItemsLayout _threeItemsLayout;
        [SerializeField]
        private StoreBundleItemsLayout _fourItemsLayout;

        [SerializeField]
        private AudioManager.SoundFXType _chestAppearanceSound;
        [SerializeField]
        private AudioManager.SoundFXType _itemsCommingSound;
        [SerializeField]
        private AudioManager.SoundFXType _itemsDisappearPoofSound;
        [SerializeField]
        private AudioManager.SoundFXType _chestDisappearsWoopSound;

        private Animator _animator;

        /// <summary>
        /// Set by PlayPurchasedAnimation and used by PlayItemsAnimation.
        /// </summary>
        private string _playItemsAnimationTrigger;
        /// <summary>
        /// Both maps are keyed by item count minus one, so the valid keys are 0 to 3.
        /// </summary>
        private IDictionary<int, StoreBundleItemsLayout> _itemsCountToLayout;
        private IDictionary<int, string> _itemsCountToTrigger;

        private StoreBundleItemsLayout _currentLayout;

        public event Action AnimationStart;
        public event Action ChestOpen; 
        public event Action End; 

        /// <summary>
        /// Caches the Animator, which RequireComponent guarantees, and hooks the end behaviour if
        /// the controller has one; GetBehaviour returns null when none exists.
        /// </summary>
        private void Awake()
        {
            _animator = GetComponent<Animator>();
            var purchaseSpecialOfferBundleBehaviour = _animator.GetBehaviour<SpecialOfferBundlePurchaseAnimationEnd>();
            if (purchaseSpecialOfferBundleBehaviour != null)
            {
                purchaseSpecialOfferBundleBehaviour.End -= OnPurchaseSpecialOfferAnimationEnd;
                purchaseSpecialOfferBundleBehaviour.End += OnPurchaseSpecialOfferAnimationEnd;
            }
            // With 3 items the key is 2, which maps to _threeItemsLayout here and to the
            // three-item trigger below.
            _itemsCountToLayout = new Dictionary<int, StoreBundleItemsLayout>
            {
                { 0, _oneItemLayout },
                { 1, _twoItemsLayout },
                { 2, _threeItemsLayout },
                { 3, _fourItemsLayout }
            };
            _itemsCountToTrigger = new Dictionary<int, string>
            {
                { 0, PLAY_ONE_ITEM_TRIGGER_NAME },
                { 1, PLAY_TWO_ITEMS_TRIGGER_NAME},
                { 2, PLAY_THREE_ITEMS_TRIGGER_NAME },
                { 3, PLAY_FOUR_ITEMS_TRIGGER_NAME }
            };
        }

        private void OnDestroy()
        {
            // Depends on _animator having been assigned in Awake.
            var purchaseSpecialOfferBundleBehaviour = _animator.GetBehaviour<SpecialOfferBundlePurchaseAnimationEnd>();
            if (purchaseSpecialOfferBundleBehaviour != null)
            {
                purchaseSpecialOfferBundleBehaviour.End -= OnPurchaseSpecialOfferAnimationEnd;
            }
        }

        private void OnPurchaseSpecialOfferAnimationEnd()
        {
            End.SafeInvoke();
        }

        public void PlayPurchasedAnimation(IList<BundleItem> parameters)
        {
            // A null list, an empty list or more than four items only logs and returns: no layout
            // change, no trigger and no event.
            if (parameters == null || parameters.Count < 1 || parameters.Count > 4)
            {
                Debugger.Log("Bundle purchase animation invalid parameters count", Debugger.LogLevelType.Log);
                return;
            }

            _currentLayout = _itemsCountToLayout[parameters.Count - 1];
            _currentLayout.ConfigureLayout(parameters);
            _playItemsAnimationTrigger = _itemsCountToTrigger[parameters.Count - 1];

            // The chest trigger fires now; the item trigger waits for ShowPurchasedItems.
            PlayChestAnimation();
            AnimationStart.SafeInvoke();
        }

        /// <summary>
        /// Fires the item trigger chosen by the latest PlayPurchasedAnimation, then raises
        /// ChestOpen.
        /// </summary>
        public void ShowPurchasedItems()
        {
            PlayItemsAnimation();
            ChestOpen.SafeInvoke();
        }

        public void HidePurchasedItems()
        {
            _currentLayout.HideAllItems();
        }

        private void PlayChestAnimation()
        {
            _animator.SetTrigger(PLAY_CHEST_ANIMATION_TRIGGER_NAME);
        }

        private void PlayItemsAnimation()
        {
            _animator.SetTrigger(_playItemsAnimationTrigger);
        }

        public void PlayChestAppearsSound()
        {
            JellyServiceLocator.AudioManager.PlayFX(_chestAppearanceSound, false);
        }

        public void PlayItemsCommingFromChestSound()
        {
            JellyServiceLocator.AudioManager.PlayFX(_itemsCommingSound, false);
        }

        public void PlayItemsDisappearSound()
        {
            JellyServiceLocator.AudioManager.PlayFX(_itemsDisappearPoofSound, false);
        }

        public void PlayChestDisappearSound()
        {
            JellyServiceLocator.AudioManager.PlayFX(_chestDisappearsWoopSound, false);
        }
    }
}
