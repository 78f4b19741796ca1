// Stand-in for the game engine's API (UnityEngine): Object, its null rules, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        internal bool destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        // A destroyed object compares equal to null, as in the engine.
        private static bool IsNull(Object o)
        {
            return o is null || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other is null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Clone(original, null);
        }

        // The copy is parented before it wakes (local values kept), as the engine does.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Clone(original, t => t.Attach(parent));
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Clone(original, t =>
            {
                t.position = position;
                t.rotation = rotation;
            });
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static void Destroy(Object obj, float t)
        {
            Engine.Later(null, null, t, () => Engine.Destroy(obj));
        }

        // Keeps the object through the next scene loads.
        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).keptOnLoad = true;
        }

        private static T Clone<T>(T original, Action<Transform> place) where T : Object
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var root = original as GameObject ?? (original as Component)?.gameObject;
            // A material copy also keeps the original's name; Unity's Instantiate would add
            // "(Clone)".
            if (original is Material material)
            {
                return (T)(Object)new Material(material);
            }
            if (root is null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>());
                // A copy with no GameObject behind it keeps the original's name here, while
                // Unity's Instantiate appends "(Clone)" to every copy's name.
                copy.name = original.name;
                return (T)copy;
            }
            var map = new Dictionary<Object, Object>();
            var rootCopy = CopyTree(root, null, map);
            rootCopy.name = root.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, pair.Value, map);
                    ((Component)pair.Value).OnCloned();
                }
            }
            place?.Invoke(rootCopy.transform);
            Engine.Sync(rootCopy);
            return (T)map[original];
        }

        // Builds the copied objects (registered, not woken) and maps each original to its copy.
        private static GameObject CopyTree(GameObject go, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(go.transform.GetType(), go.name);
            copy.activeSelf = go.activeSelf;
            map[go] = copy;
            var t = copy.transform;
            map[go.transform] = t;
            t.CopyLocal(go.transform);
            t.Attach(parent);
            foreach (var c in go.components)
            {
                if (!(c is Transform))
                {
                    var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                    cc.gameObjectRef = copy;
                    copy.components.Add(cc);
                    map[c] = cc;
                }
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                CopyTree(go.transform.GetChild(i).gameObject, t, map);
            }
            return copy;
        }

        // Copies every instance field below the engine's Object/Component bookkeeping, except delegates.
        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            // Unlike Unity's Instantiate, which carries over only serialized fields, private and
            // non-serialized fields reach the copy here as well.
            for (var t = src.GetType(); t != typeof(Object) && t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        f.SetValue(dst, Remap(f.GetValue(src), map));
                    }
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out var copy) ? copy : o;
            }
            if (value is Array a)
            {
                var na = (Array)a.Clone();
                for (int i = 0; i < na.Length; i++)
                {
                    na.SetValue(Remap(na.GetValue(i), map), i);
                }
                return na;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    nl.Add(Remap(item, map));
                }
                return nl;
            }
            return value;
        }
    }

    public class ScriptableObject : Object
    {
    }
}
