// Stand-in for the game engine's API (UnityEngine): the frame loop and lifecycle calls that the engine itself makes.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // Host entry: Engine.Step advances one frame, Engine.Reset starts from nothing (tests).
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Timer> timers = new List<Timer>();
        // The root objects of the scene being left, destroyed as the next frame starts.
        internal static readonly List<GameObject> leaving = new List<GameObject>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> Methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal sealed class Timer
        {
            public MonoBehaviour owner;
            public string name;
            public double at;
            public Action run;
        }

        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            leaving.ForEach(Destroy);
            leaving.Clear();
            var live = new List<Component>();
            foreach (var go in objects.ToArray())
            {
                live.AddRange(go.components);
            }
            foreach (var c in live)
            {
                if (Runs(c) && !c.started)
                {
                    c.started = true;
                    Call(c, "Start");
                }
            }
            foreach (var c in live)
            {
                if (Runs(c) && c.started)
                {
                    Call(c, "Update");
                }
            }
            foreach (var c in live)
            {
                if (Runs(c) && c.started)
                {
                    Call(c, "LateUpdate");
                }
            }
            foreach (var t in timers.FindAll(t => t.at <= Time.timeExact + 1e-5))
            {
                if (timers.Remove(t))
                {
                    Run(t.run);
                }
            }
            // Coroutines and then animations advance here after LateUpdate and the timers; Unity
            // resumes coroutines and updates animations after Update and before LateUpdate.
            foreach (var c in coroutines.ToArray())
            {
                if (c.Ready)
                {
                    c.Step();
                }
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var c in live)
            {
                if (c is Animation a && Runs(a))
                {
                    a.Advance(deltaTime);
                }
            }
            Input.EndFrame();
        }

        public static void Reset()
        {
            Application.Reset();
            foreach (var go in objects.ToArray())
            {
                Destroy(go);
            }
            objects.Clear();
            leaving.Clear();
            coroutines.Clear();
            timers.Clear();
            Application.Reset();
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            SceneManager.RequestedBuildIndices.Clear();
        }

        private static bool Runs(Component c)
        {
            return !c.destroyed && c.enabledCalled;
        }

        internal static void Sync(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                Sync(c);
            }
            foreach (var child in go.transform.children.ToArray())
            {
                Sync(child.gameObject);
            }
        }

        // Awake on first activity, then OnEnable/OnDisable whenever "active and enabled" changes.
        internal static void Sync(Component c)
        {
            var go = c.gameObject;
            if (c.destroyed || go.dying)
            {
                return;
            }
            if (!c.awoken && go.activeInHierarchy)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            bool want = c.awoken && !c.destroyed && go.activeInHierarchy && c.enabledSelf;
            if (want != c.enabledCalled)
            {
                c.enabledCalled = want;
                if (!go.activeInHierarchy && c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                }
                Call(c, want ? "OnEnable" : "OnDisable");
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.dying)
                {
                    return;
                }
                go.dying = true;
                foreach (var child in go.transform.children.ToArray())
                {
                    Destroy(child.gameObject);
                }
                foreach (var c in go.components.ToArray())
                {
                    Kill(c);
                }
                go.transform.Attach(null);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted.");
            }
            else if (obj is Component c)
            {
                Kill(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void Kill(Component c)
        {
            if (c.enabledCalled)
            {
                c.enabledCalled = false;
                Call(c, "OnDisable");
            }
            if (c.awoken)
            {
                Call(c, "OnDestroy");
            }
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                timers.RemoveAll(t => t.owner == mb);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            coroutines.ForEach(c => c.done |= ReferenceEquals(c.owner, owner));
        }

        internal static void Later(MonoBehaviour owner, string name, float delay, Action run)
        {
            timers.Add(new Timer { owner = owner, name = name, at = Time.timeExact + delay, run = run });
        }

        private static void Call(Component c, string lifecycleMethod)
        {
            CallByName(c, lifecycleMethod, null, 0);
        }

        // Calls the first method of that name (any visibility, up to maxParams parameters) found from the
        // most derived type down; false if there is none.
        internal static bool CallByName(object target, string methodName, object value, int maxParams)
        {
            var key = (target.GetType(), methodName, maxParams);
            if (!Methods.TryGetValue(key, out var m))
            {
                for (var t = key.Item1; t != null && m is null; t = t.BaseType)
                {
                    foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        int n = mi.GetParameters().Length;
                        if (mi.Name == methodName && !mi.ContainsGenericParameters && n <= maxParams && (m is null || n < m.GetParameters().Length))
                        {
                            m = mi;
                        }
                    }
                }
                Methods[key] = m;
            }
            if (m is null)
            {
                return false;
            }
            var ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                var pt = ps[0].ParameterType;
                args = new[] { pt.IsInstanceOfType(value) ? value : pt.IsValueType ? Activator.CreateInstance(pt) : null };
            }
            Run(() => m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null));
            return true;
        }

        // Exceptions from game code are logged and the frame goes on, as in the engine.
        internal static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
