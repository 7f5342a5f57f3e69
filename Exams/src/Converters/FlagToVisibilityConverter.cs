using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Exams.Converters
{
    // Visible when the int value has the bit whose index is the parameter set, e.g. 5 for a mask of 0b100000
    internal class FlagToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int flags && (flags & (1 << System.Convert.ToInt32(parameter, CultureInfo.InvariantCulture))) != 0)
                return Visibility.Visible;
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
