/*
 * Pairs a bloom amount with an HSV adjustment; both are serialized fields.
 */
using System;

namespace PirateKings.Game.Wheel.AutoSpin
{
    [Serializable]
    public struct PirateButtonShaderSetting
    {
        public float bloom;
        public HSVColor hsvColor;
    }
}
