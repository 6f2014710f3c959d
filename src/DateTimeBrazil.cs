using System;

namespace Galritec
{
    /// <summary>
    /// Dates in the time of Brasília (UTC-3), the time the stores and the cloud work in.
    /// </summary>
    public static class DateTimeBrazil
    {
        private const int UtcOffset = -3;

        public static DateTime Now => DateTime.UtcNow.AddHours(UtcOffset);

        public static DateTime Today => Now.Date;

        /// <summary>
        /// The earliest date that the exported files carry; earlier dates are written as this one.
        /// </summary>
        public static DateTime AllStart => new DateTime(1900, 1, 1);

        public static DateTime? FromUTC(DateTime utcDate)
        {
            return utcDate.AddHours(UtcOffset);
        }

        /// <summary>
        /// A UTC date in the local time of a store whose offset from UTC is given in hours; with no
        /// offset, the time of Brasília.
        /// </summary>
        public static DateTime ToLocalTime(this DateTime utcDate, int? utcOffset)
        {
            return utcDate.AddHours(utcOffset ?? UtcOffset);
        }
    }
}
