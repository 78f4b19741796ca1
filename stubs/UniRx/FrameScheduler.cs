// Stand-in part of UniRx (its main-thread scheduler): a System.Reactive scheduler whose clock is the
// engine's Time.time and whose due actions run from a hidden MonoBehaviour's Update, created on
// demand, once Time.time reaches their due time. Destroying that object drops the waiting work.
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using UnityEngine;

namespace UniRx
{
    internal sealed class FrameScheduler : IScheduler
    {
        public static readonly FrameScheduler Instance = new FrameScheduler();

        // Time.time is a float summed frame by frame; a due time that many frames add up to must
        // not slip by a frame for a rounding error.
        private const double TOLERANCE = 1e-4;

        private readonly List<Item> _items = new List<Item>();
        private Runner _runner;

        public DateTimeOffset Now
        {
            get { return DateTimeOffset.UnixEpoch.AddSeconds(Time.time); }
        }

        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action)
        {
            return Schedule(state, TimeSpan.Zero, action);
        }

        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            return Schedule(state, dueTime - Now, action);
        }

        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            if (_runner == null)
            {
                _runner = new GameObject("UniRxFrameScheduler").AddComponent<Runner>();
                UnityEngine.Object.DontDestroyOnLoad(_runner.gameObject);
            }
            var item = new Item(Time.time + dueTime.TotalSeconds, () => action(this, state));
            _items.Add(item);
            return item;
        }

        private void RunDue()
        {
            double now = Time.time + TOLERANCE;
            foreach (var item in _items.ToArray())
            {
                if (item.DueTime <= now)
                {
                    _items.Remove(item);
                    item.Run();
                }
            }
        }

        private sealed class Item : IDisposable
        {
            public readonly double DueTime;
            private Func<IDisposable> _action;
            private IDisposable _result;

            public Item(double dueTime, Func<IDisposable> action)
            {
                DueTime = dueTime;
                _action = action;
            }

            public void Run()
            {
                var action = _action;
                _action = null;
                if (action != null)
                {
                    _result = action();
                }
            }

            public void Dispose()
            {
                _action = null;
                if (_result != null)
                {
                    _result.Dispose();
                }
            }
        }

        private sealed class Runner : MonoBehaviour
        {
            private void Update()
            {
                Instance.RunDue();
            }

            // Work still waiting when the runner goes (the host resets the engine) is dropped with it.
            private void OnDestroy()
            {
                Instance._items.Clear();
            }
        }
    }
}
