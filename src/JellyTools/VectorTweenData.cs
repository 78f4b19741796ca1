/*
 * A serializable tween setting: target vector, easing type and time.
 */
using System;
using UnityEngine;

namespace JellyTools
{
    [Serializable]
    public class VectorTweenData
    {
        public Vector3 Target;
        public Easing.EaseType EaseType;
        public float Time;
    }
}
