// Stand-in for UniRx's Subject<T> (namespace UniRx): hands on to System.Reactive's subject.
using System;

namespace UniRx
{
    public class Subject<T> : IObserver<T>, IObservable<T>
    {
        private readonly System.Reactive.Subjects.Subject<T> _inner = new System.Reactive.Subjects.Subject<T>();

        public void OnNext(T value)
        {
            _inner.OnNext(value);
        }

        public void OnCompleted()
        {
            _inner.OnCompleted();
        }

        public void OnError(Exception error)
        {
            _inner.OnError(error);
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return _inner.Subscribe(observer);
        }
    }
}
