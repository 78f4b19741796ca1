using System;
using System.Collections;
using JellyTools.Extensions;
using UnityEngine;

namespace JellyTools
{
    public static class AnimationUtil
    {
        // Plays the clip and calls back once its length, at the given speed, has passed.
        public static IEnumerator Play(Animation animation, string clipName, bool useTimeScale, float speed, Action onComplete)
        {
            animation.Play(clipName);
            var duration = animation[clipName].length / speed;
            for (var elapsed = 0f; elapsed + 1e-5f < duration; elapsed += useTimeScale ? Time.deltaTime : Time.unscaledDeltaTime)
            {
                yield return null;
            }
            onComplete.SafeInvoke();
        }
    }
}
