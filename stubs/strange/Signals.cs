// Stand-in for the StrangeIoC framework: signals (typed listeners, plus the hook through which a
// command binder runs the commands bound to a signal).
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.impl
{
    public abstract class BaseSignal
    {
        private readonly List<Delegate> _listeners = new List<Delegate>();
        private readonly List<Delegate> _once = new List<Delegate>();

        /// <summary>Called after the listeners with the dispatched values (bound commands).</summary>
        internal event Action<object[]> Dispatched;

        protected void Add(Delegate listener, bool once)
        {
            if (listener == null || _listeners.Contains(listener)) return;
            _listeners.Add(listener);
            if (once) _once.Add(listener);
        }

        protected void Remove(Delegate listener)
        {
            _listeners.Remove(listener);
            _once.Remove(listener);
        }

        protected void Invoke(Action<Delegate> call, params object[] values)
        {
            // Once and regular listeners run together in the order they were added; StrangeIoC's
            // Signal runs all regular listeners before the once listeners.
            foreach (Delegate listener in _listeners.ToArray())
            {
                if (_once.Remove(listener)) _listeners.Remove(listener);
                call(listener);
            }
            if (Dispatched != null) Dispatched(values);
        }
    }

    public class Signal : BaseSignal
    {
        public void AddListener(Action callback) { Add(callback, false); }
        public void AddOnce(Action callback) { Add(callback, true); }
        public void RemoveListener(Action callback) { Remove(callback); }
        public void Dispatch() { Invoke(d => ((Action)d)()); }
    }

    public class Signal<T> : BaseSignal
    {
        public void AddListener(Action<T> callback) { Add(callback, false); }
        public void AddOnce(Action<T> callback) { Add(callback, true); }
        public void RemoveListener(Action<T> callback) { Remove(callback); }
        public void Dispatch(T value) { Invoke(d => ((Action<T>)d)(value), value); }
    }

    public class Signal<T, U> : BaseSignal
    {
        public void AddListener(Action<T, U> callback) { Add(callback, false); }
        public void AddOnce(Action<T, U> callback) { Add(callback, true); }
        public void RemoveListener(Action<T, U> callback) { Remove(callback); }
        public void Dispatch(T first, U second) { Invoke(d => ((Action<T, U>)d)(first, second), first, second); }
    }
}
