/*
 * Abstract StrangeIoC MVCS context that adds lifecycle hooks and disposal on removal. It overrides
 * the framework's startup steps so that, after each base step, its own AddCoreComponents,
 * InstantiateCoreComponents or MapBindings hook runs. After the instantiation and mapping steps it
 * also dispatches ContextEvents on the context dispatcher. Types added through
 * AddToDisposablesList are resolved from the injection binder and disposed when the context is
 * removed. BinderExtentions adds shorthand for binding cross-context singletons.
 */
using System;
using System.Collections.Generic;
using PirateKings.Framework.Helpers;
using strange.extensions.command.api;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using UnityEngine;
using PirateKings.Utils;

namespace PirateKings.Framework
{
    public abstract class BaseMvcsContext : MVCSContext, IStrangeBaseContext
    {
        /// <summary>
        /// Events sent on the context dispatcher; this class itself dispatches only
        /// CoreComponentsInstatiated and BindingsMapped.
        /// </summary>
        public enum ContextEvents
        {
            CoreComponentsInstatiated,
            BindingsMapped,
            Finish,
            Launched
        };

        public ICommandBinder CommandBinder { get { return commandBinder; } }
        /// <summary>
        /// Resolved from the injection binder by the CONTEXT_DISPATCHER name on every access.
        /// </summary>
        public IEventDispatcher EventDispatcher { get { return injectionBinder.GetInstance<IEventDispatcher>(ContextKeys.CONTEXT_DISPATCHER); } }
        public IMediationBinder MediationBinder { get { return mediationBinder; } }
        public ICrossContextInjectionBinder InjectionBinder { get { return injectionBinder; } }

        /// <summary>
        /// Types to dispose when the context is removed; each type appears at most once.
        /// </summary>
        private readonly IList<Type> _disposableTypes = new List<Type>();
        
        protected BaseMvcsContext(MonoBehaviour view) : base(view)
        {
        }

        protected BaseMvcsContext(MonoBehaviour view, bool autoMapping) : base(view, autoMapping)
        {
        }

        public T GetInstance<T>()
        {
            return injectionBinder.GetInstance<T>();
        }

        public T GetInstance<T>(object name)
        {
            return injectionBinder.GetInstance<T>(name);
        }

        /// <summary>
        /// Adding a type that is already in the list does nothing.
        /// </summary>
        public void AddToDisposablesList<T>()
        {
            var type = typeof(T);
            if (!_disposableTypes.Contains(type))
            {
                _disposableTypes.Add(type);
            }
        }

        /// <summary>
        /// Runs after base removal. Each registered type is resolved and disposed if it implements
        /// IDisposable. An InjectionException for one type is logged as a warning, and the loop
        /// goes on with the rest. The list is cleared afterwards, so a second call disposes
        /// nothing.
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();
            
            foreach (var type in _disposableTypes)
            {
                try
                {
                    var disposable = injectionBinder.GetInstance(type) as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
                catch (InjectionException e)
                {
                    Debugger.Log(e.ToString(), Debugger.LogLevelType.Warn);
                }
            }
            
            _disposableTypes.Clear();
        }

        protected override void addCoreComponents()
        {
            // The base step runs first, so subclass hooks can rely on the framework's core
            // components being added.
            base.addCoreComponents();
            AddCoreComponents();
        }

        protected override void instantiateCoreComponents()
        {
            base.instantiateCoreComponents();
            InstantiateCoreComponents();
            // The event is dispatched after the subclass hook, so listeners see the subclass's
            // instances.
            EventDispatcher.Dispatch(ContextEvents.CoreComponentsInstatiated);
        }

        protected override void mapBindings()
        {
            base.mapBindings();
            MapBindings();
            // BindingsMapped is sent only after both the base bindings and the subclass bindings
            // are in place.
            EventDispatcher.Dispatch(ContextEvents.BindingsMapped);
        }

        /// <summary>
        /// Empty hooks for subclasses; each is called from the matching framework override above.
        /// </summary>
        protected virtual void AddCoreComponents()
        {
        }

        protected virtual void InstantiateCoreComponents()
        {
        }

        protected virtual void MapBindings()
        {
        }
    }
    
    public static class BinderExtentions
    {
        /// <summary>
        /// Binds T to itself as a singleton shared across contexts.
        /// </summary>
        public static void RegisterCrossContextSingleton<T>(this ICrossContextInjectionBinder injectionBinder)
        {
            injectionBinder.Bind<T>().ToSingleton().CrossContext();
        }
        
        public static void RegisterCrossContextSingleton<I, T>(this ICrossContextInjectionBinder injectionBinder)
        {
            injectionBinder.Bind<I>().To<T>().ToSingleton().CrossContext();
        }

        public static void RegisterCrossContextSingleton<T>(this ICrossContextInjectionBinder injectionBinder, T instance)
        {
            // Binds T to the given existing instance, marked as singleton and cross-context.
            injectionBinder.Bind<T>().ToValue(instance).ToSingleton().CrossContext();
        }

        public static void RegisterCrossContextSingleton<I, T>(this ICrossContextInjectionBinder injectionBinder, T instance)
        {
            injectionBinder.Bind<I>().To<T>().ToValue(instance).CrossContext();
        }
    }
}
