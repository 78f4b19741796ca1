/*
 * Log levels for JellyLog, which has only Trace.
 */
namespace JellyTools.Logs
{
    public enum LogLevelType
    {
        Trace
    }
}
