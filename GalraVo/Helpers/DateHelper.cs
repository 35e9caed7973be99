using System;
using System.Globalization;

namespace GalraVo.Helpers
{
    /// <summary>
    /// Date conversions for notifications and the server clock.
    /// </summary>
    public static class DateHelper
    {
        /// <summary>
        /// The server's current time, refreshed by the notification page.
        /// </summary>
        public static DateTime DateTimeNow { get; set; } = DateTime.Now;

        public static DateTime ConvertStringToDateTime(string date)
        {
            return DateTime.TryParse(date, CultureInfo.CurrentCulture, DateTimeStyles.None, out var result)
                || DateTime.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.None, out result)
                ? result
                : DateTime.MinValue;
        }

        /// <summary>
        /// Seconds since 1970-01-01 of the given date, read as it is written; 0 when it can't be read.
        /// </summary>
        public static long ConvertStringToEpochTime(string date)
        {
            var dateTime = ConvertStringToDateTime(date);
            return dateTime == DateTime.MinValue ? 0 : new DateTimeOffset(dateTime.Ticks, TimeSpan.Zero).ToUnixTimeSeconds();
        }

        public static DateTime ConvertTimeToUtc(DateTime dateTime)
        {
            return dateTime.Kind == DateTimeKind.Utc ? dateTime : TimeZoneInfo.ConvertTimeToUtc(dateTime);
        }

        /// <summary>
        /// When a notification was scheduled: the time alone for today, else the date and time.
        /// </summary>
        public static string CheckTimeNoti(DateTime dateTime)
        {
            return dateTime.Date == DateTimeNow.Date ? dateTime.ToString("HH:mm") : dateTime.ToString("dd/MM/yyyy HH:mm");
        }
    }
}
