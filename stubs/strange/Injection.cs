// Stand-in for the StrangeIoC framework: the [Inject] attribute and the injection binder
// (bindings, constructor and [Inject] member injection, cross-context bindings).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using strange.extensions.injector.api;

/// <summary>Marks a field or property to inject; a name selects a named binding.</summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class Inject : Attribute
{
    public object name { get; private set; }
    public Inject() { }
    public Inject(object name) { this.name = name; }
}

namespace strange.extensions.injector.api
{
    public interface IInjectionBinding
    {
        IInjectionBinding To<T>();
        IInjectionBinding ToValue(object o);
        IInjectionBinding ToSingleton();
        IInjectionBinding ToName(object name);
        IInjectionBinding CrossContext();
    }

    public interface ICrossContextInjectionBinder
    {
        IInjectionBinding Bind<T>();
        T GetInstance<T>();
        T GetInstance<T>(object name);
        object GetInstance(Type key);
        object GetInstance(Type key, object name);
        /// <summary>Fills the [Inject] members of an existing object.</summary>
        object Inject(object target);
    }
}

namespace strange.extensions.injector.impl
{
    public class InjectionException : Exception
    {
        public InjectionException(string message) : base(message) { }
    }

    public class InjectionBinder : ICrossContextInjectionBinder
    {
        private class Binding : IInjectionBinding
        {
            public Type Key, Concrete;
            public object Name, Value, Instance;
            public bool HasValue, Singleton, Injected, Cross;
            public InjectionBinder Owner;

            public IInjectionBinding To<T>() { Concrete = typeof(T); return this; }
            public IInjectionBinding ToValue(object o) { Value = o; HasValue = true; return this; }
            public IInjectionBinding ToSingleton() { Singleton = true; return this; }
            public IInjectionBinding ToName(object name) { Name = name; return this; }

            public IInjectionBinding CrossContext()
            {
                if (!Cross && Owner._cross != null)
                {
                    Owner._cross._bindings.Add(this);
                }
                Cross = true;
                return this;
            }
        }

        private readonly List<Binding> _bindings = new List<Binding>();
        private readonly InjectionBinder _cross;

        /// <param name="crossContext">The shared binder looked in after this one's own bindings.</param>
        public InjectionBinder(InjectionBinder crossContext) { _cross = crossContext; }

        public IInjectionBinding Bind<T>()
        {
            var binding = new Binding { Key = typeof(T), Concrete = typeof(T), Owner = this };
            _bindings.Add(binding);
            return binding;
        }

        public bool HasBinding(Type key, object name = null) { return Find(key, name) != null; }

        public T GetInstance<T>() { return (T)GetInstance(typeof(T), null); }
        public T GetInstance<T>(object name) { return (T)GetInstance(typeof(T), name); }
        public object GetInstance(Type key) { return GetInstance(key, null); }

        public object GetInstance(Type key, object name)
        {
            Binding b = Find(key, name);
            if (b == null)
            {
                throw new InjectionException("No binding for " + key + (name == null ? "" : " named " + name));
            }
            if (b.HasValue || (b.Singleton && b.Instance != null))
            {
                object value = b.HasValue ? b.Value : b.Instance;
                if (!b.Injected && value != null)
                {
                    b.Injected = true;
                    Inject(value, null);
                }
                return value;
            }
            object o = Construct(b.Concrete, null);
            if (b.Singleton)
            {
                // Kept before its members are filled so that cycles meet the same object.
                b.Instance = o;
                b.Injected = true;
            }
            return Inject(o, null);
        }

        private Binding Find(Type key, object name)
        {
            Binding b = _bindings.LastOrDefault(x => x.Key == key && Equals(x.Name, name));
            return b ?? (_cross == null ? null : _cross.Find(key, name));
        }

        public object Inject(object target) { return Inject(target, null); }

        /// <summary>
        /// Fills every [Inject] member (any visibility, base classes too). An unnamed member whose
        /// type fits one of the given values gets that value instead of a binding.
        /// </summary>
        public object Inject(object target, object[] values)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (MemberInfo m in t.GetMembers(flags))
                {
                    var attr = m.GetCustomAttribute<Inject>();
                    var field = m as FieldInfo;
                    var property = m as PropertyInfo;
                    if (attr == null || (field == null && property == null))
                    {
                        continue;
                    }
                    Type type = field != null ? field.FieldType : property.PropertyType;
                    object value;
                    if (attr.name != null || !TryPick(type, values, false, out value))
                    {
                        value = GetInstance(type, attr.name);
                    }
                    if (field != null) field.SetValue(target, value);
                    else property.SetValue(target, value);
                }
            }
            return target;
        }

        /// <summary>
        /// Builds with the public constructor that has the most parameters; each parameter takes the
        /// next unused given value that fits it, else its binding.
        /// </summary>
        public object Construct(Type type, object[] values)
        {
            ConstructorInfo ctor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (ctor == null)
            {
                throw new InjectionException("No public constructor for " + type);
            }
            var unused = new List<object>(values ?? new object[0]);
            object[] args = ctor.GetParameters().Select(p =>
            {
                object v;
                return TryPick(p.ParameterType, unused, true, out v) ? v : GetInstance(p.ParameterType, null);
            }).ToArray();
            return ctor.Invoke(args);
        }

        /// <summary>Finds a given value that fits the type; a null fits a reference type only when consumed (a parameter).</summary>
        private static bool TryPick(Type type, IList<object> values, bool consume, out object value)
        {
            value = null;
            for (int i = 0; values != null && i < values.Count; i++)
            {
                object v = values[i];
                if (v == null ? consume && !type.IsValueType : type.IsInstanceOfType(v))
                {
                    if (consume) values.RemoveAt(i);
                    value = v;
                    return true;
                }
            }
            return false;
        }
    }
}
