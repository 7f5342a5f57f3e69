/*
 * A dependency object that holds one sheet as its Content, so that WPF's property system can bind
 * to the sheet.
 */
using System.Windows;
using Exams.Views;

namespace Exams
{
    public class Tab : DependencyObject
    {
        /// <summary>
        /// The default is null, so a Tab made with the empty constructor holds no sheet until
        /// Content is set.
        /// </summary>
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register("Content",
            typeof(object), typeof(Tab), new PropertyMetadata(null));

        public SheetBase Content
        {
            get { return (SheetBase)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public Tab()
        {
        }

        public Tab(SheetBase sheet) => Content = sheet;
    }
}
