using System;
using System.Collections;
using JellyTools.Extensions;
using UnityEngine;

namespace PirateKings.Framework.Services
{
    // Runs coroutines for plain classes on a hidden runner object, created on first use and again
    // whenever it was destroyed.
    public class CoroutineService : ICoroutineService
    {
        private class Runner : MonoBehaviour
        {
        }

        private Runner _runner;
        private Action _eachSecond;

        public event Action EachSecond
        {
            add
            {
                _eachSecond += value;
                EnsureRunner();
            }
            remove { _eachSecond -= value; }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EnsureRunner().StartCoroutine(routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            EnsureRunner().StopCoroutine(routine);
        }

        public void WaitFor(Action action, float seconds)
        {
            StartCoroutine(WaitForCoroutine(action, seconds));
        }

        private IEnumerator WaitForCoroutine(Action action, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }

        private IEnumerator TickEachSecond()
        {
            // Each tick is due a whole second after the previous one was due, so late frames do not drift.
            for (var due = Time.time + 1f; ; due += 1f)
            {
                yield return new WaitForSeconds(due - Time.time);
                _eachSecond.SafeInvoke();
            }
        }

        private Runner EnsureRunner()
        {
            if (_runner == null)
            {
                _runner = new GameObject("CoroutineService").AddComponent<Runner>();
                // Kept through scene loads, with the coroutines it runs.
                UnityEngine.Object.DontDestroyOnLoad(_runner.gameObject);
                _runner.StartCoroutine(TickEachSecond());
            }
            return _runner;
        }
    }
}
