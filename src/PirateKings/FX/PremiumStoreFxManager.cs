/*
 * Passes the bought items to a BundlePurchasedAnimationController and relays that controller's End
 * event to the caller's callback, once per play.
 */
using System;
using System.Collections.Generic;
using PirateKings.Framework.Controllers.Store;
using PirateKings.Framework.DataTypes.Store;
using UnityEngine;

namespace PirateKings.FX
{
    /// <summary>
    /// Scene object that plays the store's effects: the chest of a bought special offer bundle.
    /// </summary>
    public class PremiumStoreFxManager : MonoBehaviour, IPremiumStoreFxManager
    {
        [SerializeField]
        private BundlePurchasedAnimationController _bundlePurchasedAnimation;

        private Action _onSpecialOfferAnimationEnded;

        public void PlaySpecialOfferAnimation(IList<BundleItem> items, Action onAnimationEnded)
        {
            // Only one callback is kept, so a second play before End replaces the first, which
            // then never runs.
            _onSpecialOfferAnimationEnded = onAnimationEnded;
            // Removing before adding leaves exactly one subscription even if a play is already
            // under way, so End calls the handler once.
            _bundlePurchasedAnimation.End -= OnBundlePurchasedAnimationEnd;
            _bundlePurchasedAnimation.End += OnBundlePurchasedAnimationEnd;
            _bundlePurchasedAnimation.PlayPurchasedAnimation(items);
        }

        private void OnBundlePurchasedAnimationEnd()
        {
            // Unsubscribes before calling back, so a callback that starts a new play subscribes
            // again without a duplicate handler.
            _bundlePurchasedAnimation.End -= OnBundlePurchasedAnimationEnd;
            // Called directly, so a null callback throws NullReferenceException.
            _onSpecialOfferAnimationEnded();
        }
    }
}
