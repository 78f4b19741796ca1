using System;
using System.Collections.Generic;

namespace PirateKings.Framework.DataTypes.Store
{
    // The special offer the login answer carries: a store package granting several items.
    public class SpecialOfferBundleData
    {
        public string PackageId { get; set; }
        public List<BundleItem> Items { get; set; }
        public bool IsOneTimeOffer { get; set; }

        // Null for an offer without a time limit.
        public DateTime? EndTimeUtc { get; set; }
    }
}
