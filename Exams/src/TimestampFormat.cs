/*
 * Converts between DateTime values and millisecond counts since the Unix epoch, and formats
 * doubles so that NaN shows as "-".
 */
using System;
using System.Runtime.CompilerServices;

namespace Exams
{
    public static class TimestampFormat
    {
        private static readonly DateTime Unix = new DateTime(1970, 1, 1);

        public static string Format(double value)
        {
            return !double.IsNaN(value) ? value.ToString() : "-";
        }

        public static long TimestampOf(DateTime time)
        {
            // Subtract ignores DateTime.Kind, and the cast truncates toward zero, so 1.9 ms gives
            // 1 and times before the epoch give negative stamps.
            return (long)time.Subtract(Unix).TotalMilliseconds;
        }

        public static long Timestamp(this DateTime time)
        {
            return TimestampOf(time);
        }
        
        public static DateTime FromTimestamp(long stamp)
        {
            return Unix.AddMilliseconds(stamp);
        }
    }
}
