/*
 * Shows a single image in a modal window that reopens at the size it had when it was last closed.
 * The width and height are read from preferences before the image is set, with 300 as the default
 * for each. The actual rendered size is saved back when the window closes.
 */
using Exams.Controls;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Exams.Views
{
    /// <summary>
    /// Interaction logic for PictureViewer.xaml
    /// </summary>
    public partial class PictureViewer : ModalWindow, IPreferences
    {
        public PictureViewer(BitmapImage image)
        {
            InitializeComponent();
            _setPreferences();

            _im.Source = image;
          
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            PreferenceFactory.Save(this);
        }

        private void _setPreferences()
        {
            var p = PreferenceFactory.Query(this);
            Width = p.Get<double>("Width", 300);
            Height = p.Get<double>("Height", 300);
        }
        public string PreferenceId
        {
            get
            {
                return "PictureViewer";
            }
        }
        public void GetPreferences(System.Collections.Generic.IDictionary<string, object> h)
        {
            // ActualHeight and ActualWidth are the rendered size, so a size the user changed by
            // dragging is also kept. The keys match those read in _setPreferences.
            h.Add("Height", ActualHeight);
            h.Add("Width", ActualWidth);
        }
    }
}
