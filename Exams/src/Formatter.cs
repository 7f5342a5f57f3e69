/*
 * Converts between DateTime and millisecond counts from 1970-01-01, and between dates and
 * invariant "yyyy-MM-dd" text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;

namespace Exams
{
    public class Formatter
    {
        /// <summary>
        /// Has DateTimeKind.Unspecified, so the subtraction in TimestampOf ignores the kind of the
        /// date passed in.
        /// </summary>
        public static DateTime UNIX = new DateTime(1970, 1, 1);

        public static long TimestampOf(DateTime date)
        {
            // The cast truncates fractional milliseconds; for example 1970-01-02 gives 86,400,000.
            return (long)(date.Subtract(UNIX)).TotalMilliseconds;
        }

        public static long TimestampOfNow
        {
            get
            {
                // Reads the local clock, not UTC.
                return TimestampOf(DateTime.Now);
            }
        }

        internal static DateTime FromLong(long time)
        {
            return UNIX.AddMilliseconds(time);
        }

        public static DateTime ParseDate(string date)
        {
            try
            {
                return DateTime.ParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        internal static string ToSerializedDate(DateTime dateTime)
        {
            return dateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }
}
