using System.Windows;

namespace Exams.Controls
{
    /// <summary>
    /// A window with the program's own title bar (the "CustomWindow" style of the application)
    /// </summary>
    public class CustomWindow : Window
    {
        public CustomWindow()
        {
            this.Style = Application.Current.FindResource("CustomWindow") as Style;
        }
    }
}
