using System;
using System.Windows;

namespace Exams.Views
{
    /// <summary>
    /// The window shown on its own thread while the program starts. It uses no resource of the application,
    /// which belongs to another thread.
    /// </summary>
    public partial class Splash : Window
    {
        public Splash(bool openingFile)
        {
            InitializeComponent();
            _file.Visibility = openingFile ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Set when the main window was shown before the splash: the splash then closes as soon as it shows
        /// </summary>
        public static bool IsCancelled { get; set; }

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            if (IsCancelled) Close();
        }
    }
}
