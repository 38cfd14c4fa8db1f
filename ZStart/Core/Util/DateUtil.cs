using System;
using System.Globalization;
using ZStart.Core.Manager;

namespace ZStart.Core.Util
{
    public static class DateUtil
    {
        /// <summary>
        /// Seconds as whole hours and the minutes left over.
        /// </summary>
        public static void CalculateTime(long seconds, out int hours, out int minutes)
        {
            if (seconds < 0) seconds = 0;
            hours = (int)(seconds / 3600);
            minutes = (int)(seconds % 3600 / 60);
        }

        /// <summary>
        /// Seconds as "mm:ss", or "h:mm:ss" from an hour on.
        /// </summary>
        public static string FormatTime(long seconds)
        {
            if (seconds < 0) seconds = 0;
            TimeSpan span = TimeSpan.FromSeconds(seconds);
            if (span.TotalHours >= 1) return ((int)span.TotalHours) + ":" + span.Minutes.ToString("00") + ":" + span.Seconds.ToString("00");
            return span.Minutes.ToString("00") + ":" + span.Seconds.ToString("00");
        }

        /// <summary>
        /// A date sent as text (or as seconds since 1970); the current time when it does not parse.
        /// </summary>
        public static DateTime FormatDate(string text)
        {
            DateTime date;
            if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)) return date;
            long stamp;
            if (long.TryParse(text, out stamp)) return DateTimeOffset.FromUnixTimeSeconds(stamp).LocalDateTime;
            return DateTime.Now;
        }

        /// <summary>
        /// How long ago a date was, in the largest whole unit.
        /// </summary>
        public static string DateDiff(string text)
        {
            TimeSpan span = DateTime.Now - FormatDate(text);
            if (span.TotalDays >= 1) return ZLanguageManager.GetPopupwin("Time.Diff.Day", (int)span.TotalDays);
            if (span.TotalHours >= 1) return ZLanguageManager.GetPopupwin("Time.Diff.Hour", (int)span.TotalHours);
            return ZLanguageManager.GetPopupwin("Time.Diff.Minute", Math.Max(0, (int)span.TotalMinutes));
        }

        /// <summary>
        /// Seconds since 1970.
        /// </summary>
        public static long GetTimeStamp()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
