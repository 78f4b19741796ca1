/*
 * Sends a custom failure to the crash reporter, tagged with the type's name, the message and the
 * exception text.
 */
using CrashReportingStandIn;

namespace PirateKings.Assets.Scripts.Debug.CrashlyticsCustomLogs
{
    public static class CrashlyticsCustomLogsManager
    {
        public static void LogFail(CrashlyticsCustomExceptionType type, string message, string exceptionMessage)
        {
            CrashReporting.LogFailure(type.ToString(), message, exceptionMessage);
        }
    }
}
