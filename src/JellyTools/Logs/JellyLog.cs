/*
 * Formats the message with its arguments and prefixes the level in brackets, such as [Trace]. It
 * always logs at plain level.
 */
namespace JellyTools.Logs
{
    public static class JellyLog
    {
        public static void Log(string format, LogLevelType level, params object[] args)
        {
            Debugger.Log("[" + level + "] " + string.Format(format, args), Debugger.LogLevelType.Log);
        }
    }
}
