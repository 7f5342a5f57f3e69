/*
 * A modal message window owned by the main window, so it stays above it; Show opens one and blocks
 * until it closes.
 */
using System.Windows;

namespace Exams.Views
{
    /// <summary>
    /// Shows a message to the user
    /// </summary>
    public partial class MessageForm : Window
    {
        public MessageForm()
        {
            InitializeComponent();
            Owner = System.Windows.Application.Current.MainWindow;
        }

        public string Message
        {
            get { return _message.Text; }
            set { _message.Text = value; }
        }

        public static void Show(string title, string message)
        {
            new MessageForm() { Title = title, Message = message }.ShowDialog();
        }
    }
}
