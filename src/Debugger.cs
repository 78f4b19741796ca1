/*
 * Routes a message to the Unity console at the chosen level. Error and Warn map to their own
 * calls; any other value falls back to a plain log.
 */
using UnityEngine;

public static class Debugger
{
    public enum LogLevelType
    {
        Log,
        Warn,
        Error
    }

    public static void Log(string message, LogLevelType level)
    {
        switch (level)
        {
            case LogLevelType.Error:
                Debug.LogError(message);
                break;
            case LogLevelType.Warn:
                Debug.LogWarning(message);
                break;
            default:
                Debug.Log(message);
                break;
        }
    }
}
