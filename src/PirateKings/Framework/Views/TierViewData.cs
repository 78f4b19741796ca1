/*
 * Per-tier look set in the inspector: tier id, darkest colour and whether a cup shows.
 */
using System;
using UnityEngine;

namespace PirateKings.Framework.Views
{
    [Serializable]
    public class TierViewData
    {
        public int TierId;
        public Color TierBackgroundDarkestColor;
        public bool ShowCup;
    }
}
