// Stand-in for the RSG promises library (RSG.IPromise, RSG.IPromise<T>): the members the game's
// callers use, written from those callers.
using System;

namespace RSG
{
    /// <summary>A promise without a value. See Promise for when handlers run.</summary>
    public interface IPromise
    {
        IPromise Then(Func<IPromise> onResolved);
        IPromise Then(Action onResolved);
        IPromise Catch(Action<Exception> onRejected);
        void Done();
        void Done(Action onResolved);
    }

    /// <summary>A promise of a value. See Promise for when handlers run.</summary>
    public interface IPromise<PromisedT>
    {
        IPromise Then(Func<PromisedT, IPromise> onResolved);
        IPromise Then(Action<PromisedT> onResolved);
        IPromise<PromisedT> Catch(Action<Exception> onRejected);
        void Done();
        void Done(Action<PromisedT> onResolved);
    }
}
