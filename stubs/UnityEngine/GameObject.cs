// Stand-in for the game engine's API (UnityEngine): GameObject and Component.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool _active = true;
        internal bool dying, keptOnLoad;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(typeof(Transform), name)
        {
        }

        internal GameObject(Type transformType, string name)
        {
            this.name = name;
            var t = (Transform)Activator.CreateInstance(transformType, true);
            t.gameObjectRef = this;
            components.Add(t);
            Engine.objects.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return _active; }
            internal set { _active = value; }
        }

        public bool activeInHierarchy
        {
            get { return _active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// When destroyed is set, SetActive silently does nothing in this stub, unlike Unity, which
        /// throws a MissingReferenceException for any call on a destroyed GameObject.
        /// </summary>
        public void SetActive(bool value)
        {
            if (_active != value && !destroyed)
            {
                _active = value;
                Engine.Sync(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Adds the [RequireComponent] ones first; a Transform type replaces the current transform.
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(r.requiredComponent) is null)
                {
                    AddComponent(r.requiredComponent);
                }
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return componentType.IsInstanceOfType(transform) ? transform : Transform.Replace(transform, componentType);
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObjectRef = this;
            components.Add(c);
            Engine.Sync(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            return components.Find(type.IsInstanceOfType);
        }

        public T GetComponent<T>()
        {
            return (T)(object)components.Find(c => c is T);
        }

        // Depth first, self included; only active objects unless includeInactive.
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return default;
            }
            var own = GetComponent<T>();
            if (own is not null)
            {
                return own;
            }
            foreach (var child in transform.children)
            {
                var found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found is not null)
                {
                    return found;
                }
            }
            return default;
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        // Calls the method (any visibility, none or one parameter) on every component that has it.
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (var c in components.ToArray())
            {
                received |= Engine.CallByName(c, methodName, value, 1);
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Component : Object
    {
        internal GameObject gameObjectRef;
        internal bool awoken, enabledCalled, started;

        public GameObject gameObject
        {
            get { return gameObjectRef; }
        }

        public Transform transform
        {
            get { return gameObjectRef.transform; }
        }

        public override string name
        {
            get { return gameObjectRef?.name; }
            set { gameObjectRef.name = value; }
        }

        // Behaviours override this; other components count as enabled.
        internal virtual bool enabledSelf
        {
            get { return true; }
        }

        // Engine components that hold collections give the copy its own ones.
        internal virtual void OnCloned()
        {
        }

        public T GetComponent<T>()
        {
            return gameObjectRef.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return gameObjectRef.GetComponentInChildren<T>(includeInactive);
        }

        // Self first, then each parent up to the root.
        public T GetComponentInParent<T>()
        {
            // This stub walks up through inactive parents too and can return their components,
            // unlike Unity, whose GetComponentInParent without includeInactive returns only
            // components on active GameObjects.
            for (var t = transform; t is not null; t = t.parent)
            {
                var found = t.GetComponent<T>();
                if (found is not null)
                {
                    return found;
                }
            }
            return default;
        }

        public void SendMessage(string methodName)
        {
            gameObjectRef.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            gameObjectRef.SendMessage(methodName, value);
        }
    }
}
