// Stand-in for the game engine's API (UnityEngine): Input, Time, Screen, Application, Debug, Camera, Physics,
// Resources and SceneManager, with the setters a host uses in their place.
using System;
using System.Collections.Generic;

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

        public static bool GetMouseButtonUp(int button) => Up.Contains(button);
        public static bool GetKeyDown(KeyCode key) => Down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => Up.Contains(key);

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

        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    public static class Physics
    {
        // Nothing is ever hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = default;
            return false;
        }
    }

    public static class Resources
    {
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }
}

namespace UnityEngine.SceneManagement
{
    // Records the requested scenes for the host, which builds them; destroys nothing.
    public static class SceneManager
    {
        public static List<int> RequestedBuildIndices { get; } = new List<int>();

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            RequestedBuildIndices.Add(sceneBuildIndex);
            return new AsyncOperation();
        }
    }
}
