using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Exams.Views
{
    /// <summary>
    /// Asks the user to confirm with one of two buttons
    /// </summary>
    public partial class ConfirmationDialog : Window
    {
        public enum ButtonType { Neutral, Warning, NonDestructive }

        public ConfirmationDialog()
        {
            InitializeComponent();
            Owner = System.Windows.Application.Current.MainWindow;
            KeyUp += ConfirmationDialog_KeyUp;
        }

        public string Text
        {
            get { return _text.Text; }
            set { _text.Text = value; }
        }

        /// <summary>
        /// The index of the button clicked, or -1 when the dialog was closed without one
        /// </summary>
        public int Response { get; private set; } = -1;

        public void SetButton(int index, string text, ButtonType type)
        {
            var button = index == 0 ? _button0 : _button1;
            button.Content = text;
            button.IsDefault = type == ButtonType.NonDestructive;
            if (type == ButtonType.Warning)
                button.Foreground = Brushes.Firebrick;
        }

        private void _button_click(object sender, RoutedEventArgs e)
        {
            Response = sender == _button0 ? 0 : 1;
            Close();
        }

        private void ConfirmationDialog_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                Close();
        }
    }
}
