using Exams.Data;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Exams.Converters
{
    // Converts a value into EntryState values
    // EntryState.Invalid for a null entry value
    // EntryState.Absent for a NaN entry value
    // EntryState.Overgrade for a note above its module ceiling
    // EntryState.Valid for a regular note value
    internal class EntryStateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            EntryBase entry = value as EntryBase;
            if (entry != null)
            {
                if (entry.Value == null)
                    return EntryState.Invalid;
                if (Double.IsNaN(entry.Value.Value))
                    return EntryState.Absent;
                ModuleEntry mentry = entry as ModuleEntry;
                if (mentry != null)
                {
                    double ceiling = mentry.Module.Ceiling;
                    if (entry.Value > ceiling)
                        return EntryState.Overgrade;
                }
            }
            return EntryState.Valid;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
