// Stand-in for the RSG promises library (RSG.Promise): written from the game's callers.
// Handlers run synchronously when the promise settles, or at once if it already has. A rejection
// skips Then handlers down the chain to the first Catch; a Catch runs its handler and passes the
// rejection on, so later Then and Done handlers do not run and each later Catch sees it. An
// exception thrown by a Then or Catch handler rejects the promise that handler returned. Done ends a chain: a rejection reaching it is dropped; an exception thrown by a Done
// handler goes up to whoever settled the promise.
using System;
using System.Collections.Generic;

namespace RSG
{
    public class Promise : IPromise
    {
        private readonly Outcome<bool> _outcome = new Outcome<bool>();

        public static IPromise Resolved()
        {
            var promise = new Promise();
            promise.Resolve();
            return promise;
        }

        public static IPromise Rejected(Exception ex)
        {
            var promise = new Promise();
            promise.Reject(ex);
            return promise;
        }

        public void Resolve()
        {
            _outcome.Settle(true, null);
        }

        public void Reject(Exception ex)
        {
            _outcome.Settle(false, ex ?? new ArgumentNullException(nameof(ex)));
        }

        public IPromise Then(Func<IPromise> onResolved)
        {
            var result = new Promise();
            _outcome.Await(_ => Follow(result, onResolved), result.Reject);
            return result;
        }

        public IPromise Then(Action onResolved)
        {
            return Then(() => { onResolved(); return Resolved(); });
        }

        public IPromise Catch(Action<Exception> onRejected)
        {
            var result = new Promise();
            _outcome.Await(_ => result.Resolve(), ex => Handle(onRejected, ex, result.Reject));
            return result;
        }

        /// <summary>Ends the chain; a rejection reaching here is dropped.</summary>
        public void Done()
        {
        }

        public void Done(Action onResolved)
        {
            _outcome.Await(_ => onResolved(), _ => { });
        }

        /// <summary>Runs the step and settles the result the way the step's promise settles.</summary>
        internal static void Follow(Promise result, Func<IPromise> step)
        {
            Promise next;
            try
            {
                next = (Promise)step() ?? throw new InvalidOperationException("A Then handler returned no promise.");
            }
            catch (Exception ex)
            {
                result.Reject(ex);
                return;
            }
            next._outcome.Await(_ => result.Resolve(), result.Reject);
        }

        /// <summary>Runs a Catch handler, then rejects the result with the same exception, or with the one it throws.</summary>
        internal static void Handle(Action<Exception> onRejected, Exception ex, Action<Exception> reject)
        {
            try
            {
                onRejected(ex);
            }
            catch (Exception thrown)
            {
                reject(thrown);
                return;
            }
            reject(ex);
        }
    }

    /// <summary>The settled state of a promise and the handlers waiting for it.</summary>
    internal sealed class Outcome<T>
    {
        private bool _settled;
        private T _value;
        private Exception _error;
        private List<KeyValuePair<Action<T>, Action<Exception>>> _waiting = new List<KeyValuePair<Action<T>, Action<Exception>>>();

        public void Settle(T value, Exception error)
        {
            if (_settled)
            {
                throw new InvalidOperationException("The promise is already settled.");
            }
            _settled = true;
            _value = value;
            _error = error;
            var waiting = _waiting;
            _waiting = null;
            foreach (var handlers in waiting)
            {
                Notify(handlers.Key, handlers.Value);
            }
        }

        public void Await(Action<T> onResolved, Action<Exception> onRejected)
        {
            if (_settled)
            {
                Notify(onResolved, onRejected);
            }
            else
            {
                _waiting.Add(new KeyValuePair<Action<T>, Action<Exception>>(onResolved, onRejected));
            }
        }

        private void Notify(Action<T> onResolved, Action<Exception> onRejected)
        {
            if (_error != null)
            {
                onRejected(_error);
            }
            else
            {
                onResolved(_value);
            }
        }
    }
}
