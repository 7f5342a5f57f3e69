/*
 * Labels a session as upcoming, terminated or ongoing by comparing the current time with its start
 * and end dates. A session with neither date, or a value that is not a SessionBase, gives null.
 */
using Exams.Data;
using Exams.Properties;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Exams.Converters
{
    internal class SessionToStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime ts = DateTime.Now;
            string text = null;
            SessionBase session = value as SessionBase;
            if (session != null)
            {
                if (session.StartDate == null && session.EndDate == null) return null;
                else
                {
                    // A missing date is replaced by one a year away from now, so it never decides
                    // the result. For example, with only a past end date the session reads as
                    // terminated. Times exactly on a date count as ongoing.
                    DateTime start = session.StartDate ?? ts.AddYears(-1);
                    DateTime end = session.EndDate ?? ts.AddYears(1);
                    if (ts < start)
                        text = Resources.Label_Upcoming;
                    else if (ts > end)
                        text = Resources.Label_Terminated;
                    else
                        text = Resources.Label_Ongoing;
                }
            }
            return text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
