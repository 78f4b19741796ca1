// Stand-in for the StrangeIoC framework: views, mediators and the binder that attaches a mediator
// to each view of a bound type when the view registers with its context.
using System;
using System.Collections.Generic;
using strange.extensions.context.impl;
using strange.extensions.mediation.api;
using UnityEngine;

namespace strange.extensions.mediation.api
{
    public interface IMediationBinding
    {
        IMediationBinding To<T>();
    }

    public interface IMediationBinder
    {
        IMediationBinding Bind<T>();
    }
}

namespace strange.extensions.mediation.impl
{
    public class Mediator : MonoBehaviour
    {
        /// <summary>Called once the mediator has its view and its [Inject] members.</summary>
        public virtual void OnRegister() { }

        /// <summary>Called when the view is destroyed.</summary>
        public virtual void OnRemove() { }
    }

    public class View : MonoBehaviour
    {
        private List<Mediator> _mediators;

        /// <summary>Registers with the context: nearest ContextView up the parents, else the first live context.</summary>
        protected virtual void Awake() { MVCSContext.AddView(this); }

        protected virtual void OnEnable() { }

        protected virtual void OnDisable() { }

        protected virtual void OnDestroy()
        {
            List<Mediator> mediators = _mediators;
            _mediators = null;
            if (mediators == null) return;
            foreach (Mediator mediator in mediators)
            {
                mediator.OnRemove();
            }
        }

        internal void SetMediators(List<Mediator> mediators) { _mediators = mediators; }
    }

    public class MediationBinder : IMediationBinder
    {
        private class Binding : IMediationBinding
        {
            public readonly List<Type> Mediators = new List<Type>();
            public IMediationBinding To<T>() { Mediators.Add(typeof(T)); return this; }
        }

        private readonly Dictionary<Type, Binding> _bindings = new Dictionary<Type, Binding>();

        public IMediationBinding Bind<T>()
        {
            Binding binding;
            if (!_bindings.TryGetValue(typeof(T), out binding))
            {
                binding = _bindings[typeof(T)] = new Binding();
            }
            return binding;
        }

        /// <summary>Mediator types bound to the view's type, or else to its nearest bound base type.</summary>
        public IList<Type> GetMediators(Type viewType)
        {
            for (Type t = viewType; t != null; t = t.BaseType)
            {
                Binding binding;
                if (_bindings.TryGetValue(t, out binding)) return binding.Mediators;
            }
            return new Type[0];
        }
    }
}
