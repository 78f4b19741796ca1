using System;

namespace PirateKings.Framework.Helpers
{
    public static class TimersTimeDefaultFormatHelper
    {
        // "hh:mm:ss"; from daysFromHours hours on (when given) days and hours, e.g. with 24: 90000s -> "1d 01h".
        public static string GetFormatedTime(int seconds, int daysFromHours = 0)
        {
            var time = TimeSpan.FromSeconds(seconds);
            if (daysFromHours > 0 && time.TotalHours >= daysFromHours)
            {
                return string.Format("{0}d {1:D2}h", (int)time.TotalDays, time.Hours);
            }
            return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)time.TotalHours, time.Minutes, time.Seconds);
        }
    }
}
