/*
 * Answers platform questions from Application.platform, which it reads again on every call.
 */
using UnityEngine;

namespace PirateKings.Managers.Helpers
{
    public static class RuntimePlatformHelper
    {
        public static bool IsWeb
        {
            // Only the WebGL player counts; the editor gives false even when it targets WebGL.
            get { return Application.platform == RuntimePlatform.WebGLPlayer; }
        }

        // Desktop players and the editors.
        public static bool IsDesktop
        {
            get
            {
                switch (Application.platform)
                {
                    // Of the editors, only the macOS and Windows ones give true. The Linux editor,
                    // mobile platforms and WebGL all give false.
                    case RuntimePlatform.OSXPlayer:
                    case RuntimePlatform.OSXEditor:
                    case RuntimePlatform.WindowsPlayer:
                    case RuntimePlatform.WindowsEditor:
                    case RuntimePlatform.LinuxPlayer:
                        return true;
                    default:
                        return false;
                }
            }
        }
    }
}
