using System.Windows;

namespace Exams.Views
{
    /// <summary>
    /// Asks whether the changes of the document being closed are saved
    /// </summary>
    public partial class FileNotSavedDialog : Window
    {
        /// <param name="forced">The document is closed whatever the answer, so no Cancel is offered</param>
        public FileNotSavedDialog(bool forced)
        {
            InitializeComponent();
            Owner = System.Windows.Application.Current.MainWindow;
            if (forced) _cancel.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// True to save, false to discard the changes, null to cancel the closing
        /// </summary>
        public bool? Result { get; private set; }

        private void _save_click(object sender, RoutedEventArgs e)
        {
            Result = true;
            Close();
        }

        private void _discard_click(object sender, RoutedEventArgs e)
        {
            Result = false;
            Close();
        }
    }
}
