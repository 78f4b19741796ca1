// Stand-in for the StrangeIoC framework: contexts (binders, start sequence, the list of live
// contexts that views register with), context views and the context event dispatcher.
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace strange.extensions.context.api
{
    public enum ContextEvent { START }

    public enum ContextKeys { CONTEXT_DISPATCHER }

    public interface IContext
    {
        IContext Start();
        void Launch();
        void OnRemove();
    }
}

namespace strange.extensions.dispatcher.eventdispatcher.api
{
    public delegate void EventCallback(IEvent payload);

    public interface IEvent
    {
        object type { get; }
        object data { get; }
    }

    public interface IEventDispatcher
    {
        void Dispatch(object eventType);
        void Dispatch(object eventType, object data);
        void AddListener(object evt, EventCallback callback);
        void AddListener(object evt, Action callback);
        void RemoveListener(object evt, EventCallback callback);
        void RemoveListener(object evt, Action callback);
    }

    public class EventDispatcher : IEventDispatcher
    {
        private class Event : IEvent
        {
            public object type { get; set; }
            public object data { get; set; }
        }

        private readonly Dictionary<object, List<Delegate>> _listeners = new Dictionary<object, List<Delegate>>();

        public void Dispatch(object eventType) { Dispatch(eventType, null); }

        public void Dispatch(object eventType, object data)
        {
            List<Delegate> listeners;
            if (!_listeners.TryGetValue(eventType, out listeners)) return;
            var payload = new Event { type = eventType, data = data };
            foreach (Delegate listener in listeners.ToArray())
            {
                var callback = listener as EventCallback;
                if (callback != null) callback(payload);
                else ((Action)listener)();
            }
        }

        public void AddListener(object evt, EventCallback callback) { Add(evt, callback); }
        public void AddListener(object evt, Action callback) { Add(evt, callback); }
        public void RemoveListener(object evt, EventCallback callback) { Remove(evt, callback); }
        public void RemoveListener(object evt, Action callback) { Remove(evt, callback); }

        private void Add(object evt, Delegate callback)
        {
            List<Delegate> listeners;
            if (!_listeners.TryGetValue(evt, out listeners)) listeners = _listeners[evt] = new List<Delegate>();
            if (!listeners.Contains(callback)) listeners.Add(callback);
        }

        private void Remove(object evt, Delegate callback)
        {
            List<Delegate> listeners;
            if (_listeners.TryGetValue(evt, out listeners)) listeners.Remove(callback);
        }
    }
}

namespace strange.extensions.context.impl
{
    public class ContextView : View
    {
        public IContext context { get; set; }

        /// <summary>A context view does not register with a context as other views do.</summary>
        protected override void Awake() { }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (context != null) context.OnRemove();
        }
    }

    /// <summary>
    /// The constructor creates the binders and runs addCoreComponents (so the context dispatcher can
    /// be listened to before Start); Start runs instantiateCoreComponents and mapBindings, then
    /// registers the views that woke while the context was not started.
    /// </summary>
    public class MVCSContext : IContext
    {
        private static readonly List<MVCSContext> Contexts = new List<MVCSContext>();
        private static readonly List<View> Waiting = new List<View>();
        private static InjectionBinder _crossContextBinder;

        private readonly InjectionBinder _injectionBinder;
        private readonly MediationBinder _mediationBinder = new MediationBinder();
        private bool _started;

        public MonoBehaviour contextView { get; private set; }
        public ICommandBinder commandBinder { get; private set; }
        public ICrossContextInjectionBinder injectionBinder { get { return _injectionBinder; } }
        public IMediationBinder mediationBinder { get { return _mediationBinder; } }

        public MVCSContext(MonoBehaviour view) : this(view, true) { }

        public MVCSContext(MonoBehaviour view, bool autoMapping)
        {
            contextView = view;
            _crossContextBinder = _crossContextBinder ?? new InjectionBinder(null);
            _injectionBinder = new InjectionBinder(_crossContextBinder);
            commandBinder = new CommandBinder(_injectionBinder);
            Contexts.Add(this);
            addCoreComponents();
        }

        /// <summary>Forgets every context, waiting view and cross-context binding (for test hosts).</summary>
        public static void Reset()
        {
            Contexts.Clear();
            Waiting.Clear();
            _crossContextBinder = null;
        }

        public virtual IContext Start()
        {
            instantiateCoreComponents();
            mapBindings();
            _started = true;
            foreach (View view in Waiting.ToArray())
            {
                Waiting.Remove(view);
                if (view != null) AddView(view);
            }
            return this;
        }

        /// <summary>
        /// Does nothing here; StrangeIoC's MVCSContext.Launch dispatches ContextEvent.START on the
        /// context dispatcher.
        /// </summary>
        public virtual void Launch() { }

        public virtual void OnRemove() { Contexts.Remove(this); }

        protected virtual void addCoreComponents()
        {
            // Only the context dispatcher is bound; StrangeIoC's MVCSContext also binds the
            // binders, the context and the context view for injection.
            injectionBinder.Bind<IEventDispatcher>().To<EventDispatcher>().ToSingleton().ToName(ContextKeys.CONTEXT_DISPATCHER);
        }

        protected virtual void instantiateCoreComponents() { }

        protected virtual void mapBindings() { }

        /// <summary>
        /// Registers a waking view with the context of its nearest ContextView, or, with none above
        /// it, the live context created first. Views of a context not started yet wait for its start.
        /// </summary>
        internal static void AddView(View view)
        {
            ContextView owner = null;
            for (Transform t = view.transform; t != null && owner == null; t = t.parent)
            {
                owner = t.GetComponent<ContextView>();
            }
            MVCSContext context = owner != null
                ? Contexts.FirstOrDefault(c => c.contextView == owner)
                : Contexts.FirstOrDefault(c => c.contextView != null);
            if (context != null && context._started) context.Register(view);
            else if (context != null || owner != null) Waiting.Add(view);
        }

        private void Register(View view)
        {
            _injectionBinder.Inject(view);
            var mediators = new List<Mediator>();
            view.SetMediators(mediators);
            foreach (Type type in _mediationBinder.GetMediators(view.GetType()))
            {
                var mediator = (Mediator)view.gameObject.AddComponent(type);
                mediators.Add(mediator);
                _injectionBinder.Inject(mediator, new object[] { view });
                mediator.OnRegister();
            }
        }
    }
}
