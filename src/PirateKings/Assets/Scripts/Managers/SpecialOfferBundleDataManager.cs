/*
 * Reads the special offer from LoginResponseContainer on every access, so it follows whichever
 * login response is current. The only state kept here is the package id of a bought one-time
 * offer. HasSpecialOffer combines presence, not yet bought and not expired, and IsTimeLimited
 * builds on it. PackageId, BundleItems, IsOneTimeOffer, BundleAnalyticsJson and
 * CalculateRemainingTimeSeconds read the offer without those checks, so they throw
 * NullReferenceException when there is no offer; test HasSpecialOffer first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PirateKings.Framework.DataTypes.Store;

namespace PirateKings.Assets.Scripts.Managers
{
    // Serves the special offer that came with the login answer.
    public class SpecialOfferBundleDataManager : ISpecialOfferBundleDataManager
    {
        /// <summary>
        /// Only one bought id is held in memory; marking another offer replaces it.
        /// </summary>
        private string _boughtOneTimePackageId;

        private SpecialOfferBundleData Offer
        {
            get { return LoginResponseContainer.LoginResponse.SpecialOffer; }
        }

        // A bought one-time offer and an expired one are no longer offered.
        public bool HasSpecialOffer
        {
            get
            {
                // The time check runs only when EndTimeUtc has a value, so
                // CalculateRemainingTimeSeconds never reads an empty Nullable here.
                return Offer != null && Offer.PackageId != _boughtOneTimePackageId &&
                       (!Offer.EndTimeUtc.HasValue || CalculateRemainingTimeSeconds() > 0);
            }
        }

        public string PackageId
        {
            get { return Offer.PackageId; }
        }

        // Only an offer still offered has a time left.
        public bool IsTimeLimited
        {
            get { return HasSpecialOffer && Offer.EndTimeUtc.HasValue; }
        }

        public IList<BundleItem> BundleItems
        {
            get { return Offer.Items; }
        }

        public bool IsOneTimeOffer
        {
            get { return Offer.IsOneTimeOffer; }
        }

        // e.g. {"package_id":"offer_1","items":[{"Valuable":"Cash","Amount":1000}]}
        public string BundleAnalyticsJson
        {
            get
            {
                return "{\"package_id\":\"" + Offer.PackageId + "\",\"items\":[" + string.Join(",", Offer.Items.Select(i =>
                    "{\"Valuable\":\"" + i.Valuable + "\",\"Amount\":" + i.Amount + "}")) + "]}";
            }
        }

        public int CalculateRemainingTimeSeconds()
        {
            // Needs EndTimeUtc set. The result is clamped at 0 once the end passes, and the cast
            // truncates, so 59.9 s left gives 59.
            return Math.Max(0, (int)(Offer.EndTimeUtc.Value - DateTime.UtcNow).TotalSeconds);
        }

        public void MarkOneTimeOfferBought()
        {
            // Matched by package id in HasSpecialOffer; IsOneTimeOffer is not checked here.
            _boughtOneTimePackageId = Offer.PackageId;
        }
    }
}
