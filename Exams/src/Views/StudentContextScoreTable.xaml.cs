using Exams.Data;
using Exams.ViewModels;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Exams.Views
{
    /// <summary>
    /// The scores of one student of the exam's session in every module, the student being chosen
    /// with the selector above the table.
    /// </summary>
    public partial class StudentContextScoreTable : ScorePageBase, IPreferences
    {
        public StudentContextScoreTable(ExamBase exam)
        {
            InitializeComponent();
            DataContext = Model = new StudentContextScoreTableViewModel();
            Exam = exam;
            PreferenceFactory.RestoreTableLayout(DataGrid);
            Unloaded += StudentContextScoreTable_Unloaded;
            Initialize();
        }

        public StudentContextScoreTableViewModel Model { get; }

        private void StudentContextScoreTable_Unloaded(object sender, RoutedEventArgs e)
        {
            Model.Dispose();
        }

        public override DataGrid GetDataGrid() => DataGrid;

        /// <summary>
        /// Another student only swaps the entries inside the same rows, which the grid does not take
        /// for a selection change: the sheet is told here, so that its selected cell is about the
        /// student shown.
        /// </summary>
        private void Student_SelectionChanged(object sender, object newValue)
        {
            RaiseSelectionChangedEvent();
        }

        public override void OnExamChanged(ExamBase exam)
        {
            Model.Exam = exam;
        }

        public override CellInfo GetCellInfo(DataGridCellInfo cell)
        {
            if (cell.Column == null || Model.Student == null || !(cell.Item is StudentContextScoreTableItem item)) return null;
            return new CellInfo(Exam, Model.Student, DataTable.GetCellType(cell.Column), item.Module);
        }

        /// <summary>
        /// Shows the entry's student and puts the current cell on the entry's score.
        /// </summary>
        internal override void Select(EntryBase entry)
        {
            Model.Student = entry.Student;
            var item = Model.Collection.FirstOrDefault(x => x.Entry == entry);
            if (item == null) return;
            var column = DataGrid.Columns[1];
            DataGrid.CurrentCell = new DataGridCellInfo(item, column);
            ScrollTo(item, column);
        }

        internal override void ScrollTo(object item, DataGridColumn column)
        {
            DataGrid.ScrollIntoView(item, column);
        }

        /// <summary>
        /// Writes the student's modules and scores to a new Word file titled by the student's name,
        /// then opens it; an absence is written as OverrideString.
        /// </summary>
        internal override void OpenInWord()
        {
            var filename = Helpers.FileHelper.GetSaveLocation(null, ".docx", null);
            if (filename != null && !System.IO.File.Exists(filename) && Model.Student != null)
            {
                var table = new TextTable();
                table.Headers.Add(Properties.Resources.Subjects);
                table.Headers.Add(Properties.Resources.Score);
                foreach (var item in Model.Collection)
                {
                    var value = item.Entry?.Value;
                    table.Rows.Add(new[] { item.Module.Name, EntryCell.Format(value) });
                }
                new WordTable(filename, Model.Student.FullName, table).Save();
                Helper.OpenInWord(filename, true);
            }
        }

        public string PreferenceId { get; } = "Spaces/Input/StudentContext";

        public void GetPreferences(IDictionary<string, object> h)
        {
            PreferenceFactory.SaveTableLayout(DataGrid);
        }
    }
}
