/*
 * Computes a logical AND over bound bools as a Visibility. It is Visible when all values are true,
 * or, with the exact parameter "inverted", when at least one is false.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Exams.Converters
{
    internal class LogicalAndToVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool inverted = (parameter is string && ((string)parameter == "inverted"));
            // A null or non-bool element, including DependencyProperty.UnsetValue while bindings
            // resolve, collapses the element whatever the parameter.
            if (values.Any(x => x == null || x.GetType() != typeof(bool)))
                return Visibility.Collapsed;
            if (values != null && values.Any(x => x == DependencyProperty.UnsetValue))
                return Visibility.Collapsed;
            // An empty array has no false entry, so it shows the element unless inverted.
            if (values != null && values.Any(x => (bool)x == false) ^ inverted)
                return Visibility.Collapsed;
            return Visibility.Visible;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
