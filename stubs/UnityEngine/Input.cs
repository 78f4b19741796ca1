// Stand-in for the game engine's API (UnityEngine): Input, Time, Screen, Application, Debug, Camera, Physics,
// Resources and SceneManager, with the setters a host uses in their place.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        Return = 13,
        Escape = 27,
        Space = 32,
    }

    // Host setters hold for the next Engine.Step only.
    public static class Input
    {
        private static readonly HashSet<object> Down = new HashSet<object>();
        private static readonly HashSet<object> Up = new HashSet<object>();

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) => Down.Contains(button);
        public static bool GetMouseButtonUp(int button) => Up.Contains(button);
        public static bool GetKeyDown(KeyCode key) => Down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => Up.Contains(key);

        public static void SetMouseButtonDown(int button, Vector3 position)
        {
            mousePosition = position;
            Press(button);
        }

        public static void SetMouseButtonUp(int button) => Release(button);
        public static void SetKeyDown(KeyCode key) => Press(key);
        public static void SetKeyUp(KeyCode key) => Release(key);

        private static void Press(object input)
        {
            Down.Add(input);
        }

        private static void Release(object input)
        {
            Up.Add(input);
        }

        internal static void EndFrame()
        {
            Down.Clear();
            Up.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
        }
    }

    public static class Time
    {
        internal static double timeExact;

        public static float time => (float)timeExact;
        public static float deltaTime { get; private set; }
        /// <summary>
        /// This stub has no timeScale, so this always equals deltaTime; in Unity they differ
        /// whenever Time.timeScale is not 1.
        /// </summary>
        public static float unscaledDeltaTime => deltaTime;
        public static int frameCount { get; private set; }

        internal static void Advance(float delta)
        {
            deltaTime = delta;
            timeExact += delta;
            frameCount++;
        }

        internal static void Reset()
        {
            timeExact = 0;
            deltaTime = 0f;
            frameCount = 0;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }

        internal static void Reset() => SetResolution(1080, 1920, true);
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        WebGLPlayer = 17,
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool isPlaying => true;
        public static bool QuitRequested { get; private set; }

        /// <summary>
        /// This only sets QuitRequested for the host to read; unlike Unity, it stops nothing.
        /// </summary>
        public static void Quit()
        {
            QuitRequested = true;
        }

        internal static void Log(string condition, string stackTrace, LogType type)
        {
            try
            {
                logMessageReceived?.Invoke(condition, stackTrace, type);
            }
            catch (Exception)
            {
                // A failing listener must not loop back into the log.
            }
        }

        internal static void Reset()
        {
            logMessageReceived = null;
            platform = RuntimePlatform.Android;
            QuitRequested = false;
        }
    }

    // Raises Application.logMessageReceived only; prints nothing.
    public static class Debug
    {
        public static void Log(object message) => Application.Log(Text(message), "", LogType.Log);
        public static void LogWarning(object message) => Application.Log(Text(message), "", LogType.Warning);
        public static void LogError(object message) => Application.Log(Text(message), "", LogType.Error);
        /// <summary>
        /// The context object is ignored here; Unity uses it to point at that object in the editor.
        /// </summary>
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) => Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);

        private static string Text(object message) => message?.ToString() ?? "Null";
    }

    public class Camera : Behaviour
    {
        // The first live, enabled Camera on an active object.
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.objects)
                {
                    var c = go.activeInHierarchy ? go.GetComponent<Camera>() : null;
                    if (c is not null && c.enabled)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Both conversions return the point unchanged, and ScreenPointToRay starts its ray at the
        /// raw screen point. Unity projects these through the camera's view.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
        // From the point, the way the camera looks.
        public Ray ScreenPointToRay(Vector3 position) => new Ray(position, transform.forward);
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; }
        public Vector3 direction { get; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        // Hits the nearest enabled collider on an active object that the ray passes through (or
        // starts inside, at its origin); a collider's bounds are a box of its transform's scale
        // around its position.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = default;
            direction = direction.normalized;
            var nearest = float.PositiveInfinity;
            float[] from = { origin.x, origin.y, origin.z }, way = { direction.x, direction.y, direction.z };
            foreach (var go in Engine.objects)
            {
                foreach (var collider in go.activeInHierarchy ? go.components.OfType<Collider>() : Enumerable.Empty<Collider>())
                {
                    Vector3 center = collider.transform.position, scale = collider.transform.localScale;
                    float[] min = { center.x - Math.Abs(scale.x) / 2, center.y - Math.Abs(scale.y) / 2, center.z - Math.Abs(scale.z) / 2 };
                    float[] max = { center.x + Math.Abs(scale.x) / 2, center.y + Math.Abs(scale.y) / 2, center.z + Math.Abs(scale.z) / 2 };
                    // With enter starting at 0, a ray whose origin is inside a box hits it at the
                    // origin. Unity's Raycast does not report colliders the ray starts inside.
                    float enter = 0f, exit = float.PositiveInfinity;
                    var normal = Vector3.zero;
                    for (var axis = 0; axis < 3 && enter <= exit; axis++)
                    {
                        if (Math.Abs(way[axis]) < 1e-6f)
                        {
                            exit = from[axis] < min[axis] || from[axis] > max[axis] ? -1f : exit;
                            continue;
                        }
                        float near = ((way[axis] > 0 ? min : max)[axis] - from[axis]) / way[axis], far = ((way[axis] > 0 ? max : min)[axis] - from[axis]) / way[axis];
                        if (near > enter)
                        {
                            enter = near;
                            normal = new Vector3(axis == 0 ? -Math.Sign(way[0]) : 0, axis == 1 ? -Math.Sign(way[1]) : 0, axis == 2 ? -Math.Sign(way[2]) : 0);
                        }
                        exit = Math.Min(exit, far);
                    }
                    if (collider.enabled && enter <= exit && enter < nearest)
                    {
                        nearest = enter;
                        hitInfo = new RaycastHit { point = origin + direction * enter, normal = normal, collider = collider };
                    }
                }
            }
            return hitInfo.collider is not null;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo);
    }

    public static class Resources
    {
        /// <summary>
        /// Unloads nothing here; it only returns a new AsyncOperation.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }
}

namespace UnityEngine.SceneManagement
{
    // Records the requested scenes for the host, which builds them. The scene being left goes on
    // the next frame: its root objects, with their children, unless kept with DontDestroyOnLoad.
    public static class SceneManager
    {
        public static List<int> RequestedBuildIndices { get; } = new List<int>();

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            RequestedBuildIndices.Add(sceneBuildIndex);
            Engine.leaving.AddRange(Engine.objects.FindAll(go => go.transform.parent is null && !go.keptOnLoad));
            return new AsyncOperation();
        }
    }
}
