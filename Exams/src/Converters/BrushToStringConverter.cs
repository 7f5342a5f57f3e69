/*
 * Turns a SolidColorBrush into text with Helper.ColorToString, and turns text back into a brush
 * with Helper.BrushFromString.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Exams.Converters
{
    internal class BrushToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast throws if the bound value is not a SolidColorBrush.
            return Helper.ColorToString(((SolidColorBrush)value).Color);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Helper.BrushFromString(value.ToString());
        }
    }
}
