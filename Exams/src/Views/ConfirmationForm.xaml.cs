/*
 * Confirmation prompt that shows a message and reports the answer through Value. Value is true
 * only after OK; No, Escape or any other close leaves it false.
 */
using System.Windows;
using System.Windows.Input;

namespace Exams.Views
{
    public partial class ConfirmationForm : Window
    {
        private bool _value;

        public ConfirmationForm(string message)
        {
            InitializeComponent();
            _text.Text = message;
            // Owned by the application's main window so that it stays above that window.
            Owner = System.Windows.Application.Current.MainWindow;
            KeyUp += ConfirmationForm_KeyUp;
        }

        private void ConfirmationForm_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                Close();
        }

        private void _ok_click(object sender, RoutedEventArgs e)
        {
            _value = true;
            Close();
        }

        public bool Value { get { return _value; } }

        /// <summary>
        /// Touch drags the window only when the mouse's left button also reads as pressed.
        /// </summary>
        private void _chrome_touchDown(object sender, TouchEventArgs e)
        {
            if (Mouse.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }

        private void _No_click(object sender, RoutedEventArgs e)
        {
            _value = false;
            Close();
        }

        private void DockPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                DragMove();
        }
    }
}
