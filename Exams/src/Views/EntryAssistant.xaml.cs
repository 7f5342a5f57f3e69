using System.Windows;
using System.Windows.Controls;

namespace Exams.Views
{
    /// <summary>
    /// The hint that the input sheet moves next to the selected cell: the student, the module, the
    /// score and its state.
    /// </summary>
    public partial class EntryAssistant : UserControl
    {
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(EntryAssistantData), typeof(EntryAssistant), new PropertyMetadata(new EntryAssistantData()));

        public EntryAssistant()
        {
            InitializeComponent();
        }

        public EntryAssistantData Data
        {
            get { return (EntryAssistantData)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }
    }
}
