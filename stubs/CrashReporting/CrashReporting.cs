// Stand-in for the crash-reporting service: records each failure the game logs to it.
using System.Collections.Generic;

namespace CrashReportingStandIn
{
    public static class CrashReporting
    {
        public class Failure
        {
            public string Type;
            public string Message;
            public string ExceptionMessage;
        }

        public static readonly List<Failure> Failures = new List<Failure>();

        public static void Reset()
        {
            Failures.Clear();
        }

        public static void LogFailure(string type, string message, string exceptionMessage)
        {
            Failures.Add(new Failure { Type = type, Message = message, ExceptionMessage = exceptionMessage });
        }
    }
}
