using Exams.ViewModels;
using System.Windows.Controls;

namespace Exams.Views
{
    /// <summary>
    /// Footer of the input sheet: the exam being entered, the entry assistant toggle, the switch
    /// between the student and module layouts, the export to Word and the zoom.
    /// </summary>
    public partial class ScoresTableFooter : UserControl
    {
        public ScoresTableFooter(InputSheet sheet)
        {
            DataContext = Model = new ScoresTableFooterViewModel(sheet);
            InitializeComponent();
        }

        public ScoresTableFooterViewModel Model { get; }

        private void _showProgress(object sender, System.Windows.RoutedEventArgs e) => new ScoresInputProgress().ShowDialog();
    }
}
