/*
 * Shows the progress of a DownloadRequest in a window owned by the main window. The window listens
 * to the request's ProgressChanged and Failed events. Progress above zero stops the indeterminate
 * bar, and reaching 1 closes the window. A failure sets HasFailed and ErrorMessage, and the markup
 * then shows the error text and swaps Cancel for Close, with both buttons using one click handler.
 */
using Exams.Helpers;
using System.Windows;

namespace Exams.Views
{
    public partial class DownloadProgress : Window
    {
        public static readonly DependencyProperty FileDownloaderProperty = DependencyProperty.Register(nameof(FileDownloader), typeof(DownloadRequest), typeof(DownloadProgress));
        public static readonly DependencyProperty HasFailedProperty = DependencyProperty.Register(nameof(HasFailed), typeof(bool), typeof(DownloadProgress), new PropertyMetadata(false));
        /// <summary>
        /// Starts true, so the bar stays indeterminate until the first progress above zero arrives.
        /// </summary>
        public static readonly DependencyProperty IsWaitingProperty = DependencyProperty.Register(nameof(IsWaiting), typeof(bool), typeof(DownloadProgress), new PropertyMetadata(true));
        public static readonly DependencyProperty ErrorMessageProperty = DependencyProperty.Register(nameof(ErrorMessage), typeof(string), typeof(DownloadProgress));
        public DownloadProgress(string title, DownloadRequest downloader)
        {
            FileDownloader = downloader;
            Title = title;
            InitializeComponent();

            Owner = Application.Current.MainWindow;

            FileDownloader.ProgressChanged += _progressChanged;
            // Dispatcher.Invoke runs the update on the window's thread, where dependency
            // properties must be set.
            FileDownloader.Failed += x => Dispatcher.Invoke(() =>
            {
                HasFailed = true;
                ErrorMessage = FileDownloader.GetErrorMessage();
            });
        }
        private void _progressChanged(float progress, long? length)
        {
            // Example: 0 keeps the bar indeterminate, 0.4 stops it, and exactly 1 closes the
            // window. 1 comes twice (the last chunk, then the end), and a closed window must not
            // be closed again.
            if (progress > 0f) Dispatcher.Invoke(() => IsWaiting = false);
            if (progress == 1f) Dispatcher.Invoke(() => { if (IsVisible) Close(); });
        }

        public DownloadRequest FileDownloader
        {
            get => (DownloadRequest)GetValue(FileDownloaderProperty);
            set => SetValue(FileDownloaderProperty, value);
        }

        public bool HasFailed
        {
            get => (bool)GetValue(HasFailedProperty);
            set => SetValue(HasFailedProperty, value);
        }

        public bool IsWaiting
        {
            get => (bool)GetValue(IsWaitingProperty);
            set => SetValue(IsWaitingProperty, value);
        }

        public string ErrorMessage
        {
            get => (string)GetValue(ErrorMessageProperty);
            set => SetValue(ErrorMessageProperty, value);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Both buttons use this handler, and after a failure only Close is visible, so a
            // failed request is closed without a Cancel call.
            if (!HasFailed) FileDownloader.Cancel();
            Close();
        }
    }
}
