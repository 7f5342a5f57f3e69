/*
 * Places the current time relative to a pair of bound dates. It returns -1 before the earlier
 * date, 1 after the later date, and 0 between them or exactly on either one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Exams.Data;

namespace Exams.Converters
{
    internal class DateComparisonConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length != 2)
                return null;
            // Any other count, or any null or non-DateTime element, yields null instead of a
            // number.
            if (values.Any(x => x == null || x.GetType() != typeof(DateTime)))
                return null;
            // Sorting lets the dates arrive in either order, so bindings that give the later date
            // first still work.
            List<DateTime> dates = values.Cast<DateTime>().OrderBy(x => x).ToList();
            DateTime dt = DateTime.Now;
            if (dt < dates[0])
                return -1;
            if (dt > dates[1])
                return 1;
            return 0;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
