// Stand-in for UniRx's Observable.Throttle and ObservableExtensions.Subscribe (namespace UniRx):
// hand on to System.Reactive, with the throttled value delivered on the engine's frame loop at the
// engine's time (FrameScheduler), as UniRx does on the main thread.
using System;

namespace UniRx
{
    public static class Observable
    {
        public static IObservable<TSource> Throttle<TSource>(this IObservable<TSource> source, TimeSpan dueTime)
        {
            return System.Reactive.Linq.Observable.Throttle(source, dueTime, FrameScheduler.Instance);
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return global::System.ObservableExtensions.Subscribe(source, onNext);
        }
    }
}
