/*
 * Holds the current time, UTC time, timestamp and time zone, each kept as text.
 */
using System;

namespace GalraVo.Models.DateTimes
{
    public class DateTimeModel
    {
        public string TimeNow { get; set; }
        public string TimeUTC { get; set; }
        public string TimeStamp { get; set; }
        public string TimeZone { get; set; }
    }
}
