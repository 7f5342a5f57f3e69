using System.Windows;
using System.Windows.Input;

namespace Exams.Controls
{
    /// <summary>
    /// A small window over the main window, closed by Escape
    /// </summary>
    public class AppPopup : Window
    {
        public AppPopup()
        {
            WindowStyle = WindowStyle.ToolWindow;
            ShowInTaskbar = false;
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (e.Key == Key.Escape && Keyboard.Modifiers == ModifierKeys.None)
                Close();
        }
    }
}
