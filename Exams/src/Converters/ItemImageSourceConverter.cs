using System;
using System.Globalization;
using System.Windows.Data;

namespace Exams.Converters
{
    /// <summary>
    /// Converts a person or another identifiable item into its picture, or the default picture of
    /// the person's sex when it has none; other values give null.
    /// </summary>
    internal class ItemImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is IIdentifiable item ? ImageHub.GetBitmapOrDefault(item) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
