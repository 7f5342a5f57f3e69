/*
 * Base control for score pages that puts exam entry editing on a DataGrid, which subclasses supply
 * by overriding GetDataGrid. Subclasses call Initialize once that grid exists, and from then on
 * each change in cell selection raises SelectionChanged with the grid and the subclass's CellInfo
 * for the first selected cell. Setting the Exam property to an exam passes it to OnExamChanged,
 * and unloading the control sets it back to null. The key and double-click handlers find the
 * EntryCell under the current cell by walking the visual tree, and they open or change it only
 * while the exam is modifiable.
 */
using Exams.Data;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Exams.Views
{
    public class ScorePageBase : UserControl
    {
        public ScorePageBase ()
        {
            // Clearing Exam on unload does not reach OnExamChanged, because the change callback
            // ignores null values.
            Unloaded += ScorePageBase_Unloaded;
        }

        private void ScorePageBase_Unloaded(object sender, RoutedEventArgs e)
        {
            Exam = null;
        }

        protected void Initialize ()
        {
            // GetDataGrid must return a grid by this point, so subclasses call this only after
            // their grid is built.
            GetDataGrid().SelectedCellsChanged += new SelectedCellsChangedEventHandler(ScorePageBase_SelectedCellsChanged);
        }

        private void ScorePageBase_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            RaiseSelectionChangedEvent();
        }

        public event Action<DataGrid, CellInfo> SelectionChanged;

        /// <summary>
        /// The default is null, and each change goes through _examChanged.
        /// </summary>
        public static readonly DependencyProperty ExamProperty = DependencyProperty.Register("Exam", typeof(ExamBase), typeof(ScorePageBase), new PropertyMetadata(null, _examChanged)); 

        public ExamBase Exam
        {
            get
            {
                return (ExamBase)GetValue(ExamProperty);
            }
            set
            {
                SetValue(ExamProperty, value);
            }
        }

        protected void RaiseSelectionChangedEvent()
        {
            var dataGrid = GetDataGrid();
            var cells = dataGrid.SelectedCells;
            // With nothing selected, a default DataGridCellInfo is passed on, and subclasses'
            // GetCellInfo has to cope with it.
            SelectionChanged?.Invoke(dataGrid, GetCellInfo(cells.Any() ? cells[0] : default));
        }

        private static void _examChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var pc = d as ScorePageBase;
            // Only non-null exams are forwarded, so subclasses never get OnExamChanged(null).
            if (e.NewValue is ExamBase newE)
            {
                pc.OnExamChanged(newE);
            }
        }

        public virtual void OnExamChanged(ExamBase exam) { }

        /// <summary>
        /// Always null here, so DataGrid, Initialize and the handlers depend on a subclass
        /// override.
        /// </summary>
        public virtual DataGrid GetDataGrid()
        {
            return null;
        }

        public DataGrid DataGrid => GetDataGrid();

        protected void Entry_cell_double_click(object sender, MouseButtonEventArgs e)
        {

            // Marks the double-click as handled so it goes no further; opening the editor is done
            // in the preview handler.
            e.Handled = true;
        }

        protected void Entry_cell_key_down(object sender, KeyEventArgs e)
        {
            var entryCell = GetCurrentEntryCell();
            if (entryCell is null) return;  
            if (e.Key == Key.F2 && Exam.IsModifiable)
            {
                entryCell.IsOpen = !(Exam is null) && Exam.IsModifiable;
            }
            // A digit opens a closed editor and writes that digit, for example D7 gives 7.0, which
            // ToString writes as "7".
            if (IsDigit(e.Key) && !entryCell.IsOpen && Exam.IsModifiable)
            {
                entryCell.IsOpen = true;
                entryCell.Write(NumberFromKey(e.Key).ToString());
            }
            if (e.Key == Key.OemMinus || e.Key == Key.Subtract)
            {
                if (!entryCell.IsOpen && Exam.IsModifiable)
                {
                    entryCell.IsOpen = true;
                    // A minus key starts the entry with EntryCell.OverrideString instead of a
                    // number.
                    entryCell.Write(EntryCell.OverrideString);
                }
            }
            if (e.Key == Key.Back && !entryCell.IsOpen && Exam.IsModifiable)
            {
                entryCell.IsOpen = true;
                // Backspace opens the editor with nothing written in it.
                entryCell.Write(null);
            }
            if (e.Key == Key.Delete && !entryCell.IsOpen && !(entryCell.Entry is null) && Exam.IsModifiable)
            {
                // Delete does not open the editor: it clears the value through History, so the
                // edit can go through the history's command handling.
                History.Execute(new EditCommand<EntryBase>(entryCell.Entry, new System.Collections.Generic.Dictionary<string, object> { { "Value", null } }));
            }
        }

        protected void Entry_cell_key_up(object sender, KeyEventArgs e)
        {
        }

        protected void _Entry_cell_preview_double_click(object sender, MouseButtonEventArgs e)
        {
            var entryCell = GetCurrentEntryCell();
            if (!(entryCell is null) && CellType == CellType.Entry && !entryCell.IsOpen)
            {
                entryCell.IsOpen = Exam.IsModifiable;
            }
        }

        /// <summary>
        /// Needs at least one selected cell, since it indexes SelectedCells[0].
        /// </summary>
        public CellType CellType => DataTable.GetCellType(DataGrid.SelectedCells[0].Column);

        public EntryCell GetCurrentEntryCell()
        {
            return GetEntryCell(DataGrid.CurrentCell);
        }

        public EntryCell GetEntryCell(DataGridCellInfo cellInfo)
        {
            var cinfo = GetCellInfo(cellInfo);
            // Returns null for cells that the subclass does not describe or that are not entry
            // cells.
            if (cinfo is null || cinfo.Type != CellType.Entry)
            {
                return null;
            }
            var cel = cellInfo.Column.GetCellContent(cellInfo.Item);
            if (cel is null)
            {
                return null;
            }
            return GetChildObjectOfTypeInVisualTree<EntryCell>(cel);
        }

        public virtual CellInfo GetCellInfo(DataGridCellInfo cellinfo) { return null;}

        public CellInfo GetCurrentCellInfo()
        {
            return GetCellInfo(GetDataGrid().SelectedCells.FirstOrDefault());
        }

        /// <summary>
        /// Searches depth first and checks each child before its descendants, returning the first
        /// match in child order, or null if there is none.
        /// </summary>
        public static T GetChildObjectOfTypeInVisualTree<T>(DependencyObject dpob) where T : DependencyObject
        {
            var children = VisualTreeHelper.GetChildrenCount(dpob);
            for (var i = 0; i < children; i++)
            {
                var child = VisualTreeHelper.GetChild(dpob, i);
                if (child is T cChild)
                {
                    return cChild;
                }
                var childOfChild = GetChildObjectOfTypeInVisualTree<T>(child);
                if (!(childOfChild is null))
                {
                    return childOfChild;
                }
            }
            return null;
        }

        private bool IsDigit(Key key)
        {
            return key >= Key.NumPad0 && key <= Key.NumPad9 || key >= Key.D0 && key <= Key.D9;
        }

        private double NumberFromKey(Key key)
        {
            if (key >= Key.D0 && key <= Key.D9)
            {
                // The Key values for each row of digits follow in order, so subtracting gives the
                // digit: NumPad3 minus NumPad0 is 3.
                return key - Key.D0;
            }
            else if (key >= Key.NumPad0 && key <= Key.NumPad9)
            {
                return key - Key.NumPad0;
            }
            // Keys that are not digits give NaN; callers check IsDigit first.
            return double.NaN;
        }

        /// <summary>
        /// Does nothing by default; subclasses override it to select an entry.
        /// </summary>
        internal virtual void Select(EntryBase entry)
        {
        }

        internal virtual void ScrollTo(object item, DataGridColumn column)
        {
        }

        internal virtual void OpenInWord()
        {
        }
    }
}
