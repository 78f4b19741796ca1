/*
 * Contract for reading the current special offer bundle (whether one is offered, its package,
 * items, time left and analytics JSON) and for recording a one-time purchase.
 */
using System.Collections.Generic;
using PirateKings.Framework.DataTypes.Store;

namespace PirateKings.Assets.Scripts.Managers
{
    public interface ISpecialOfferBundleDataManager
    {
        bool HasSpecialOffer { get; }
        string PackageId { get; }
        bool IsTimeLimited { get; }
        int CalculateRemainingTimeSeconds();
        string BundleAnalyticsJson { get; }
        IList<BundleItem> BundleItems { get; }
        bool IsOneTimeOffer { get; }
        void MarkOneTimeOfferBought();
    }
}
