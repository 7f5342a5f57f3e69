/*
 * Exposes the main window's current view and banner as WPF dependency properties, so bindings see
 * changes; the CLR properties only wrap GetValue and SetValue.
 */
using System.Windows;

namespace Exams
{
    public class MainWindowViewModel : DependencyObject
    {

        public MainWindowViewModel()
        {
        }

        public IMainWindowView View
        {
            get { return (IMainWindowView)GetValue(ViewProperty); }
            set { SetValue(ViewProperty, value); }
        }

        /// <summary>
        /// Registered without metadata, so View starts as null until it is set.
        /// </summary>
        public static readonly DependencyProperty ViewProperty =
            DependencyProperty.Register("View", typeof(IMainWindowView), typeof(MainWindowViewModel));

        public object Banner
        {
            get { return GetValue(BannerProperty); }
            set { SetValue(BannerProperty, value); }
        }

        public static readonly DependencyProperty BannerProperty =
            DependencyProperty.Register("Banner", typeof(object), typeof(MainWindowViewModel));
    }
}
