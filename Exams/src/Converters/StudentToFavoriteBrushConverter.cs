/*
 * Picks a brush for a student of the current document from a fixed cycle of ten colours, using the
 * student's position in the list. The brush is cached per Uid on this converter instance, so a
 * student keeps the colour even if reordering later changes the index. Students not in the list,
 * or with an empty Uid, get the first brush.
 */
using Exams.Data;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Exams.Converters
{
    internal class StudentToFavoriteBrushConverter : IValueConverter
    {
        static List<SolidColorBrush> Brushes = new List<SolidColorBrush>()
        {
            new SolidColorBrush(Colors.Black),
            new SolidColorBrush(Color.FromRgb(0x00,0x77,0xD3)),
            new SolidColorBrush(Color.FromRgb(0x61,0x6A,0x6B)),
            new SolidColorBrush(Color.FromRgb(0x1F,0x61,0x8D)),
            new SolidColorBrush(Color.FromRgb(0x93,0x51,0x16)),
            new SolidColorBrush(Colors.Green),
            new SolidColorBrush(Colors.Purple),
            new SolidColorBrush(Colors.Chocolate),
            new SolidColorBrush(Colors.Crimson),
            new SolidColorBrush(Colors.DarkSlateGray),
        };
        /// <summary>
        /// This cache is per instance, unlike the static palette, so separate converter instances
        /// may give one student different colours after reordering.
        /// </summary>
        private Dictionary<string, SolidColorBrush> StudentsBrushes { get; } = new Dictionary<string, SolidColorBrush>();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Student student = value as Student;
            if (student != null)
            {
                int index = Document.Current.Instance.Students.IndexOf(student);
                if (index > -1 && !String.IsNullOrEmpty(student.Uid))
                {
                    if (StudentsBrushes.ContainsKey(student.Uid))
                        return StudentsBrushes[student.Uid];
                    else
                    {
                        // For example, the student at index 12 takes Brushes[2], the same brush as
                        // the student at index 2.
                        SolidColorBrush brush = Brushes[index % Brushes.Count];
                        StudentsBrushes.Add(student.Uid, brush);
                        return brush;
                    }
                }
            }

            return Brushes[0];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
