// Stand-in for the RSG promises library (RSG.Promise<T>): written from the game's callers, with the
// same rules as Promise.
using System;

namespace RSG
{
    public class Promise<PromisedT> : IPromise<PromisedT>
    {
        private readonly Outcome<PromisedT> _outcome = new Outcome<PromisedT>();

        public static IPromise<PromisedT> Resolved(PromisedT value)
        {
            var promise = new Promise<PromisedT>();
            promise.Resolve(value);
            return promise;
        }

        public static IPromise<PromisedT> Rejected(Exception ex)
        {
            var promise = new Promise<PromisedT>();
            promise.Reject(ex);
            return promise;
        }

        public void Resolve(PromisedT value)
        {
            _outcome.Settle(value, null);
        }

        public void Reject(Exception ex)
        {
            _outcome.Settle(default(PromisedT), ex ?? new ArgumentNullException(nameof(ex)));
        }

        public IPromise Then(Func<PromisedT, IPromise> onResolved)
        {
            var result = new Promise();
            _outcome.Await(value => Promise.Follow(result, () => onResolved(value)), result.Reject);
            return result;
        }

        public IPromise Then(Action<PromisedT> onResolved)
        {
            return Then(value => { onResolved(value); return Promise.Resolved(); });
        }

        public IPromise<PromisedT> Catch(Action<Exception> onRejected)
        {
            var result = new Promise<PromisedT>();
            _outcome.Await(result.Resolve, ex => Promise.Handle(onRejected, ex, result.Reject));
            return result;
        }

        /// <summary>Ends the chain; a rejection reaching here is dropped.</summary>
        public void Done()
        {
        }

        /// <summary>
        /// Unlike RSG, where Done and Done(onResolved) pass an unhandled rejection to the
        /// Promise.UnhandledException event, this overload drops it, like Done() above.
        /// </summary>
        public void Done(Action<PromisedT> onResolved)
        {
            _outcome.Await(onResolved, _ => { });
        }
    }
}
