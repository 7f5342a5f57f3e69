/*
 * Population standard deviation and median of a double array. Both throw on an empty array:
 * `Average` has no elements to work on, and `GetMedian` reads index −1. The shown callers check
 * for this before calling.
 */
using System;
using System.Linq;

namespace Exams
{
    public static class Statistics
    {
        public static double StandardDeviation(double[] values)
        {
            var avg = values.Average();
            return StandardDeviation(values, avg);
        }
        
        /// <summary>
        /// Divides by n, not n − 1. For 2, 4 and 6 with mean 4, the squared gaps 4, 0 and 4 average
        /// to 8/3, giving a square root of about 1.633 before rounding.
        /// </summary>
        public static double StandardDeviation(double[] values, double average)
        {
            var avg = values.Average(x => (x - average) * (x - average));
            return Master.Math.Round(System.Math.Sqrt(avg));
        }

        /// <summary>
        /// Sorts a copy unless the caller promises ascending order. {3, 1, 4, 2} sorts to 1, 2, 3,
        /// 4 with m = 2, giving (2 + 3) / 2 = 2.5; five values give the element at index 2.
        /// </summary>
        public static double GetMedian(double[] values, bool orderedAscending = false)
        {
            values = orderedAscending ? values : values.OrderBy(x => x).ToArray();
            if (values.Length % 2 == 1)
            {
                return values[values.Length / 2];
            }
            var m = values.Length / 2;
            return (values[m - 1] + values[m]) / 2;
        }
    }
}
