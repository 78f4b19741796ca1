/*
 * Contract for playing the special offer purchase animation over given items, with a callback when
 * it ends.
 */
using System;
using System.Collections.Generic;
using PirateKings.Framework.DataTypes.Store;

namespace PirateKings.FX
{
    public interface IPremiumStoreFxManager
    {
        void PlaySpecialOfferAnimation(IList<BundleItem> items, Action onAnimationEnded);
    }
}
