using System;
using System.Collections;
using UnityEngine;

namespace JellyTools.Extensions
{
    public static class MonoBehaviourExtensions
    {
        // Like the engine's Invoke, for a delegate instead of a method name: runs on the behaviour's
        // coroutines, so it is dropped when the object is deactivated or destroyed first.
        public static void Invoke(this MonoBehaviour behaviour, Action action, float time)
        {
            behaviour.StartCoroutine(InvokeAfter(action, time));
        }

        private static IEnumerator InvokeAfter(Action action, float time)
        {
            yield return new WaitForSeconds(time);
            action();
        }
    }
}
