/*
 * Three serialized floats, with a constructor and a conversion to Vector4.
 */
using System;
using UnityEngine;

namespace PirateKings.Game.Wheel.AutoSpin
{
    // Hue, saturation and value adjustment of the button's shader.
    [Serializable]
    public struct HSVColor
    {
        public float h;
        public float s;
        public float v;

        public HSVColor(float h, float s, float v)
        {
            this.h = h;
            this.s = s;
            this.v = v;
        }

        /// <summary>
        /// h, s and v fill x, y and z; w is 0.
        /// </summary>
        public Vector4 ToVector4()
        {
            return new Vector4(h, s, v);
        }
    }
}
