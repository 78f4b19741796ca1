// Stand-in for the game engine's API (UnityEngine): Transform (position, Euler rotation, scale, parent) and RectTransform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // World position = parent's world position + localPosition (parent rotation and scale ignored);
    // world Euler angles = parent's + local ones, each kept in [0,360).
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform _parent;
        private Vector3 _localPosition;
        private Vector3 _localEuler;
        private Vector3 _localScale = Vector3.one;

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Vector3 position
        {
            get { return _parent is null ? _localPosition : _parent.position + _localPosition; }
            set { _localPosition = _parent is null ? value : value - _parent.position; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return _localEuler; }
            set { _localEuler = Quaternion.Normalize(value); }
        }

        public Vector3 eulerAngles
        {
            get { return _parent is null ? _localEuler : Quaternion.Normalize(_parent.eulerAngles + _localEuler); }
            set { localEulerAngles = _parent is null ? value : value - _parent.eulerAngles; }
        }

        public Quaternion localRotation
        {
            get { return new Quaternion(_localEuler); }
            set { localEulerAngles = value.eulerAngles; }
        }

        public Quaternion rotation
        {
            get { return new Quaternion(eulerAngles); }
            set { eulerAngles = value.eulerAngles; }
        }

        // Direction of the local z axis for the Euler angles (x pitch, y yaw); setting it looks that way.
        public Vector3 forward
        {
            get
            {
                var e = eulerAngles * Mathf.Deg2Rad;
                return new Vector3(Mathf.Sin(e.y) * Mathf.Cos(e.x), -Mathf.Sin(e.x), Mathf.Cos(e.y) * Mathf.Cos(e.x));
            }
            set
            {
                var d = value.normalized;
                eulerAngles = new Vector3(-(float)Math.Asin(d.y), (float)Math.Atan2(d.x, d.z), 0f) * Mathf.Rad2Deg;
            }
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            var worldPosition = position;
            var worldEuler = eulerAngles;
            Attach(parent);
            // Only position and Euler angles are restored; Unity also adjusts localScale to keep
            // the world scale, which this stub never does.
            if (worldPositionStays)
            {
                position = worldPosition;
                eulerAngles = worldEuler;
            }
            Engine.Sync(gameObject);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            // Adds axis * angle to the local Euler angles; Unity turns the local rotation by a
            // quaternion about the axis, which gives other angles once the transform is already
            // turned about another axis.
            localEulerAngles = _localEuler + axis * angle;
        }

        internal void Attach(Transform parent)
        {
            _parent?.children.Remove(this);
            _parent = parent;
            parent?.children.Add(this);
        }

        internal void CopyLocal(Transform source)
        {
            _localPosition = source._localPosition;
            _localEuler = source._localEuler;
            _localScale = source._localScale;
        }

        // AddComponent of a Transform type: a new transform of that type takes the old one's place.
        internal static Transform Replace(Transform old, Type type)
        {
            var t = (Transform)Activator.CreateInstance(type, true);
            t.gameObjectRef = old.gameObjectRef;
            t.CopyLocal(old);
            t._parent = old._parent;
            if (old._parent is not null)
            {
                old._parent.children[old._parent.children.IndexOf(old)] = t;
            }
            foreach (var child in old.children)
            {
                child._parent = t;
                t.children.Add(child);
            }
            old.gameObjectRef.components[0] = t;
            old.destroyed = true;
            return t;
        }
    }

    public class RectTransform : Transform
    {
    }
}
