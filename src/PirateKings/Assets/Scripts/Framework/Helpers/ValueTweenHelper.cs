using System;
using System.Collections;
using RSG;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Framework.Helpers
{
    public static class ValueTweenHelper
    {
        // Moves the value from `from` to `to` over `time` of engine time, reporting it each frame;
        // the promise resolves once `to` has been reported.
        public static IPromise Tween(float from, float to, float time, Action<float> onUpdate)
        {
            var promise = new Promise();
            JellyServiceLocator.CoroutineService.StartCoroutine(TweenCoroutine(from, to, time, onUpdate, promise));
            return promise;
        }

        private static IEnumerator TweenCoroutine(float from, float to, float time, Action<float> onUpdate, Promise promise)
        {
            for (var elapsed = 0f; elapsed < time; elapsed += Time.deltaTime)
            {
                onUpdate(from + (to - from) * elapsed / time);
                yield return null;
            }
            onUpdate(to);
            promise.Resolve();
        }
    }
}
