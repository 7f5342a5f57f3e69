using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace Exams.Controls
{
    public class ModalWindow : Window
    {
        bool _closing;

        /// <summary>
        /// Creates a new ModalWindow
        /// </summary>
        public ModalWindow()
        {
            // Set the Style of this Window to ModalWindow
            this.Style = Application.Current.FindResource("ModalWindow") as Style;
            // Ensures that the Window shows up at the Center of the Parent Window
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Sets the Owner to the MainWindow
            Owner = Application.Current.MainWindow;
        }

        protected override void OnDeactivated(EventArgs e)
        {
            // Close the Window, when the Focus is lost and StaysOpen property is not set to True
            base.OnDeactivated(e);
            if (!_closing && !StaysOpen)
                Close();
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Close the Window, when the Escape Key is pressed
            base.OnKeyUp(e);
            if (e.Key == Key.Escape && Keyboard.Modifiers == ModifierKeys.None)
                Close();
        }

        public bool StaysOpen
        {
            get { return (bool)GetValue(StaysOpenProperty); }
            set { SetValue(StaysOpenProperty, value); }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            _closing = true;
        }

        public static readonly DependencyProperty StaysOpenProperty =
            DependencyProperty.Register("StaysOpen", typeof(bool), typeof(ModalWindow), new PropertyMetadata(false));
    }
}
