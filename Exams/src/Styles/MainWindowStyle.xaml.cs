/*
 * Code-behind for the window buttons in a shared window template: each handler reaches the Window
 * through the clicked element's TemplatedParent and then closes, maximizes or restores, or
 * minimizes it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Exams.Styles
{
    public partial class MainWindowStyle : ResourceDictionary
    {
        private void CloseClick(object sender, RoutedEventArgs e)
        {
            try
            {
                (((sender as FrameworkElement).TemplatedParent as Window))?.Close();
            }
            catch (Exception ex)
            {
                // A failure while closing is logged rather than rethrown, so the click does not
                // end the application.
                D.Log(Application.Running.Infos, "CLOSING", ex);
            }
        }

        private void MaximizeRestoreClick(object sender, RoutedEventArgs e)
        {
            var template = ((sender as FrameworkElement).TemplatedParent as Window);
            // Only Normal goes to Maximized; any other state, including Minimized, goes back to
            // Normal.
            if (template.WindowState == WindowState.Normal)
                template.WindowState = WindowState.Maximized;
            else
                template.WindowState = WindowState.Normal;
        }

        private void MinimizeClick(object sender, RoutedEventArgs e)
        {
            (((sender as FrameworkElement).TemplatedParent as Window)).WindowState = WindowState.Minimized;
        }
    }
}
