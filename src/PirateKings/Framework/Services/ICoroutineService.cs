/*
 * Contract for starting and stopping Unity coroutines, an event raised each second, and running an
 * action after a delay.
 */
using System;
using System.Collections;
using UnityEngine;

namespace PirateKings.Framework.Services
{
    public interface ICoroutineService
    {
        event Action EachSecond;
        Coroutine StartCoroutine(IEnumerator routine);
        void StopCoroutine(Coroutine routine);
        void WaitFor(Action action, float seconds);
    }
}
