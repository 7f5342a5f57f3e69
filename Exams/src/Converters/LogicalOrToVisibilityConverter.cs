/*
 * Computes a logical OR over bound bools as a Visibility. It is Visible when any value is true,
 * or, with a case-insensitive "inverted" parameter, when none is.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Exams.Converters
{
    internal class LogicalOrToVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool inverted = parameter is string && String.Compare((string)parameter, "inverted", true) == 0;
            // UnsetValue entries count as false, and a null array collapses the element even when
            // inverted.
            if (values != null && values.Any(x => x != DependencyProperty.UnsetValue && (bool)x) ^ inverted)
                return Visibility.Visible;
            return Visibility.Collapsed;            
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
