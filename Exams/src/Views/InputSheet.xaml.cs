/*
 * Code-behind for a WPF sheet where exam scores are entered. The current instance and exam, and
 * the session taken from that exam, are dependency properties. Their change callbacks attach and
 * detach collection-modified handlers, so the flat exam list and the selected exam follow sessions
 * and exams being added or removed. The shown score page is one of two layouts picked by Display,
 * and its selection changes come back here. There they update the cell flags, move a floating
 * assistant beside the selected cell and raise an instance event and a static event. Layout and
 * assistant preferences are read at construction and saved on dispose, and the sheet also exports
 * a Word summary and edits per-student supplements through the undo history.
 */
using System;
using System.Windows;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Exams.Commands;
using Exams.Data;
using System.IO;
namespace Exams.Views {
    public partial class InputSheet : SheetBase, IPreferences {
        public static readonly DependencyProperty ExamsProperty = DependencyProperty.Register("Exams",
            typeof(ObservableCollection<ExamBase>), typeof(InputSheet), new PropertyMetadata(null));
        public static readonly DependencyProperty DisplayAssistantCommandProperty =
            DependencyProperty.Register("DisplayAssistantCommand", typeof(ICommand), typeof(InputSheet),
                new PropertyMetadata(null));
        public static readonly DependencyProperty ReadNamesOnCellSelectedProperty =
            DependencyProperty.Register("ReadNamesOnCellSelected", typeof(bool), typeof(InputSheet),
                new PropertyMetadata(false));
        public static readonly DependencyProperty ReadScoresOnCellValidationProperty =
            DependencyProperty.Register("ReadScoresOnCellValidation", typeof(bool), typeof(InputSheet),
                new PropertyMetadata(false));
        public static readonly DependencyProperty ReadScoresOnCellSelectedProperty =
            DependencyProperty.Register("ReadScoresOnCellSelected", typeof(bool), typeof(InputSheet),
                new PropertyMetadata(false));
        public static readonly DependencyProperty InstanceProperty = DependencyProperty.Register("Instance",
            typeof(InstanceBase), typeof(InputSheet),
            new PropertyMetadata(null, _instanceChanged));
        public static readonly DependencyProperty CanCommentCellProperty = DependencyProperty.Register(
            "CanCommentCell",
            typeof(bool), typeof(InputSheet), new PropertyMetadata(true));
        public InputSheet() : base(SheetType.Input) {
            // Instance is set before InitializeComponent so that _instanceChanged has already set
            // IsEmpty and attached the sessions handler when the bindings first read them.
            Instance = Document.Current.Instance;
            DataContext = this;
            History = History.Create(this);
            // Exam must be set before _init builds the page, because the page is constructed with
            // it. Setting it also sets Session through _examChanged, which attaches the exams
            // handler. The first exam of the first session is taken.
            if (Instance.Sessions.Any())
                Exam = Instance.Sessions[0].Exams[0];
            InitializeComponent();
            _init();
            // A page that was unloaded (the sheet switched away) let go of its exam: it is rebuilt.
            Loaded += (s, e) => { if (Page?.Exam == null) _changeDisplay(); };
        }
        public string PreferenceId { get; } = "Spaces/Input";

        public ObservableCollection<ExamBase> Exams {
            get => (ObservableCollection<ExamBase>) GetValue(ExamsProperty);
            set => SetValue(ExamsProperty, value);
        }

        public ICommand DisplayAssistantCommand {
            set => SetValue(DisplayAssistantCommandProperty, value);
            get => (ICommand) GetValue(DisplayAssistantCommandProperty);
        }

        public ICommand TransposeCommand { get; set; }
        public bool ReadNamesOnCellSelected {
            set => SetValue(ReadNamesOnCellSelectedProperty, value);
            get => (bool) GetValue(ReadNamesOnCellSelectedProperty);
        }

        public bool ReadScoresOnCellValidation {
            set => SetValue(ReadScoresOnCellValidationProperty, value);
            get => (bool) GetValue(ReadScoresOnCellValidationProperty);
        }

        public bool ReadScoresOnCellSelected {
            set => SetValue(ReadScoresOnCellSelectedProperty, value);
            get => (bool) GetValue(ReadScoresOnCellSelectedProperty);
        }

        public InstanceBase Instance {
            set => SetValue(InstanceProperty, value);
            get => (InstanceBase) GetValue(InstanceProperty);
        }

        public bool CanCommentCell {
            set => SetValue(CanCommentCellProperty, value);
            get => (bool) GetValue(CanCommentCellProperty);
        }

        private void _init() {
            // Flattens every session's exams into one list, in session order, for the exam picker.
            Exams = new ObservableCollection<ExamBase>(Instance.Sessions.SelectMany(x => x.Exams));

            var prefs = PreferenceFactory.Query(this);
            // Setting Display only raises _displayChanged when the stored value differs from the
            // StudentContext default. In that case _changeDisplay has already built Page, and the
            // null check below skips a second build. Otherwise Page is still null and the switch
            // creates it.
            Display = (ScoresTableDisplay) prefs.Get("DisplayLayout", 1);
            // The stored preference falls back to false here, even though the property's own
            // default is true.
            IsAssistantOpened = prefs.Get("DisplayAssistant", false);

            ExportCommand = new BasicCommand(x => _export());
            TransposeCommand = new BasicCommand(_transpose);
            Footer = new ScoresTableFooter(this);
            if (Page == null)
                switch (Display) {
                    case ScoresTableDisplay.StudentContext:
                        Page = new StudentContextScoreTable(Exam);
                        break;
                    case ScoresTableDisplay.ModuleContext:
                        Page = new ModuleContextScorePage(Exam);
                        break;
                }
        }
        /// <summary>
        /// Toggles the layout. Any value other than ModuleContext switches to ModuleContext, and
        /// each change rebuilds Page through _displayChanged.
        /// </summary>
        private void _transpose(object obj) {
            if (Display == ScoresTableDisplay.ModuleContext)
                Display = ScoresTableDisplay.StudentContext;
            else Display = ScoresTableDisplay.ModuleContext;
        }

        /// <summary>
        /// The assistant is moved before the events are raised, so listeners see the selection with
        /// the assistant already placed.
        /// </summary>
        private void RaiseSelectionChangedEvent() {
            var datagrid = Page.GetDataGrid();
            var cell = Page.GetCurrentCellInfo();
            _setAssistant();
            SelectionChanged?.Invoke(datagrid, cell);
            SheetSelectionChanged?.Invoke(this, cell);
        }
        /// <summary>
        /// For entry edits, undo and redo reselect the edited entry so the grid shows the restored
        /// value. Execute does not reselect, but every direction refreshes the assistant's text.
        /// </summary>
        public override void OnHistoryAction(IHistoryCommand command, CommandDirection action) {
            if (command is EditCommand<EntryBase> edit) {
                if (action == CommandDirection.Undo || action == CommandDirection.Redo)
                    Page.Select(edit.Item);
                _setAssistant();
            }
        }

        /// <summary>
        /// Attaches the sessions handler to the new instance and detaches it from the old one.
        /// Setting Instance to null, as Dispose does, only detaches and leaves IsEmpty as it was.
        /// </summary>
        private static void _instanceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var @this = d as InputSheet;

            var newval = e.NewValue as InstanceBase;
            if (newval != null) {
                @this.IsEmpty = !newval.Sessions.Any();
                newval.SessionsCollectionModified += @this.SessionsCollectionModified;
            }

            var oldval = e.OldValue as InstanceBase;
            if (oldval != null) oldval.SessionsCollectionModified -= @this.SessionsCollectionModified;
        }

        /// <summary>
        /// Rebuilds the flat exam list on every change before choosing a new Exam, so the picker
        /// already holds the new choice.
        /// </summary>
        private void SessionsCollectionModified(object sender, ModificationEventArgs e) {
            Exams = new ObservableCollection<ExamBase>(Instance.Sessions.SelectMany(x => x.Exams));
            if (e.Action == ModificationAction.Added) {
                IsEmpty = false;
                // FirstOrDefault leaves Exam null when the first session has no exams yet.
                if (Exam == null) Exam = Instance.Sessions[0].Exams.FirstOrDefault();
            }

            if (e.Action == ModificationAction.Removed) {
                var session = e.Parameter as SessionBase;
                IsEmpty = !Instance.Sessions.Any();
                // The sheet only moves away when the removed session was the one being shown, or
                // when none was shown. Clearing Exam does not clear Session, since _examChanged
                // only writes Session for a non-null exam.
                if (Session == session || Session == null) {
                    if (Instance.Sessions.Any())
                        Exam = Instance.Sessions[0].Exams[0];
                    else Exam = null;
                }
            }
        }

        public static readonly DependencyProperty SelectedCellInformationProperty = DependencyProperty.Register("SelectedCellInformation",
                typeof(CellInfo), typeof(InputSheet), new PropertyMetadata(null));

        public CellInfo SelectedCellInformation {
            get => (CellInfo) GetValue(SelectedCellInformationProperty);
            set => SetValue(SelectedCellInformationProperty, value);
        }

        public static readonly DependencyProperty ExamProperty = DependencyProperty.Register("Exam",
            typeof(ExamBase), typeof(InputSheet),
            new PropertyMetadata(null, _examChanged));

        public ExamBase Exam {
            set => SetValue(ExamProperty, value);
            get => (ExamBase) GetValue(ExamProperty);
        }

        /// <summary>
        /// Session is read-only to outside code and is only written here through its key, so it
        /// always belongs to the last non-null Exam.
        /// </summary>
        private static void _examChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var @this = d as InputSheet;
            if (@this.Exam != null) @this.SetValue(SessionPropertyKey, @this.Exam.Session);
        }

        public static DependencyPropertyKey SessionPropertyKey = DependencyProperty.RegisterReadOnly("Session",
            typeof(SessionBase), typeof(InputSheet),
            new PropertyMetadata(null, _sessionChanged));

        public static readonly DependencyProperty SessionProperty = SessionPropertyKey.DependencyProperty;

        public SessionBase Session => (SessionBase) GetValue(SessionProperty);
        /// <summary>
        /// Moves the exams handler from the old session to the new one, so only changes in the
        /// shown session trigger ExamsCollectionModified.
        /// </summary>
        private static void _sessionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var @this = d as InputSheet;

            var newval = e.NewValue as SessionBase;
            if (newval != null) newval.ExamsCollectionModified += @this.ExamsCollectionModified;

            var oldval = e.OldValue as SessionBase;
            if (oldval != null) oldval.ExamsCollectionModified -= @this.ExamsCollectionModified;
        }

        /// <summary>
        /// A removal in the current session falls back to that session's first exam.
        /// </summary>
        private void ExamsCollectionModified(object sender, ModificationEventArgs e) {
            Exams = new ObservableCollection<ExamBase>(Instance.Sessions.SelectMany(x => x.Exams));
            if (e.Action == ModificationAction.Removed) Exam = Session.Exams[0];
        }

        public static readonly DependencyProperty PageProperty = DependencyProperty.Register("Page",
            typeof(ScorePageBase), typeof(InputSheet), new PropertyMetadata(null, _pageChanged));

        /// <summary>
        /// The old page is detached, its preferences are saved, and its bindings are cleared, so it
        /// no longer follows this sheet's Exam. The new page's Exam is bound to this sheet's Exam,
        /// so later exam changes reach it without rebuilding the page.
        /// </summary>
        private static void _pageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var @this = d as InputSheet;

            var old = e.OldValue as ScorePageBase;
            if (old != null) {
                old.SelectionChanged -= @this._handle_selectionChanged;
                PreferenceFactory.Save(old as IPreferences);
                BindingOperations.ClearAllBindings(old);
            }

            var @new = e.NewValue as ScorePageBase;
            if (@new != null) {
                @new.SelectionChanged += @this._handle_selectionChanged;
                var binding = new Binding("Exam") {Source = @this};
                BindingOperations.SetBinding(@new, ScorePageBase.ExamProperty, binding);
            }
        }

        public ScorePageBase Page {
            set => SetValue(PageProperty, value);
            get => (ScorePageBase) GetValue(PageProperty);
        }

        private void _open_module_context(object sender, RoutedEventArgs e) {
            Display = ScoresTableDisplay.ModuleContext;
        }

        private void _open_student_context(object sender, RoutedEventArgs e) {
            Display = ScoresTableDisplay.StudentContext;
        }

        public event Action<DataGrid, CellInfo> SelectionChanged;
        /// <summary>
        /// IsValidCell requires a generated DataGridCell behind the selection, not just selection
        /// info. Comments are only allowed on entry cells while the instance is modifiable.
        /// </summary>
        private void _handle_selectionChanged(DataGrid datagrid, CellInfo cell) {
            SelectedCell = cell;
            IsValidCell = cell != null && GetDataGridCell() != null;
            CanCommentCell = cell != null && cell.Type == CellType.Entry && Instance.IsModifiable;
            RaiseSelectionChangedEvent();
        }

        public static readonly DependencyProperty DisplayProperty =
            DependencyProperty.Register("Display", typeof(ScoresTableDisplay), typeof(InputSheet),
                new PropertyMetadata(ScoresTableDisplay.StudentContext, _displayChanged));

        public ScoresTableDisplay Display {
            get => (ScoresTableDisplay) GetValue(DisplayProperty);
            set => SetValue(DisplayProperty, value);
        }

        private static void _displayChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            (d as InputSheet)._changeDisplay();
        }

        /// <summary>
        /// Each call builds a fresh page from the current Exam. Assigning Page runs _pageChanged,
        /// which saves and detaches the previous page.
        /// </summary>
        private void _changeDisplay() {
            if (Display == ScoresTableDisplay.StudentContext)
                Page = new StudentContextScoreTable(Exam);
            else if (Display == ScoresTableDisplay.ModuleContext)
                Page = new ModuleContextScorePage(Exam);
        }

        /// <summary>
        /// Writes the same keys that _init reads back. Display is stored as its integer value.
        /// </summary>
        public void GetPreferences(IDictionary<string, object> h) {
            h.Add("DisplayLayout", (int) Display);
            h.Add("DisplayAssistant", IsAssistantOpened);
        }

        public static readonly DependencyProperty SelectedCellProperty =
            DependencyProperty.Register("SelectedCell", typeof(CellInfo), typeof(InputSheet),
                new PropertyMetadata(null));

        public CellInfo SelectedCell {
            get => (CellInfo) GetValue(SelectedCellProperty);
            set => SetValue(SelectedCellProperty, value);
        }

        public static event Action<InputSheet, CellInfo> SheetSelectionChanged;

        public static readonly DependencyProperty IsAssistantOpenedProperty =
            DependencyProperty.Register("IsAssistantOpened", typeof(bool), typeof(InputSheet),
                new PropertyMetadata(true));

        public bool IsAssistantOpened {
            get => (bool) GetValue(IsAssistantOpenedProperty);
            set => SetValue(IsAssistantOpenedProperty, value);
        }

        public EntryAssistantData AssistantData {
            get => (EntryAssistantData) GetValue(AssistantDataProperty);
            set => SetValue(AssistantDataProperty, value);
        }

        /// <summary>
        /// Classification order matters. A missing value is Empty, and NaN marks an absent student.
        /// A value above the module ceiling is Aberrant only for module entries. For example, with
        /// a ceiling of 20, 21 is Aberrant while 20 is still Filled.
        /// </summary>
        private EntryState GetEntryState(EntryBase e) {
            if (!e.Value.HasValue) return EntryState.Empty;
            if (double.IsNaN(e.Value.Value)) return EntryState.Absent;
            if (e is ModuleEntry module)
                if (e.Value.Value > module.Module.Ceiling) return EntryState.Aberrant;
            return EntryState.Filled;
        }

        /// <summary>
        /// Does nothing while the assistant is closed or no cell is realized. Otherwise it fills
        /// AssistantData from the selected entry and places the assistant at a corner of the cell,
        /// in Can coordinates.
        /// </summary>
        private void _setAssistant() {
            if (!IsAssistantOpened) return;
            var cell = GetDataGridCell();
            if (SelectedCell == null || cell == null) return;
            // When the assistant has no width yet, this blocks for 200 ms before its size is read.
            if (Assistant.ActualWidth == 0) Task.Delay(200).Wait();
            var data = new EntryAssistantData();
            var item = FetchEntry<EntryBase>(Exam, SelectedCell.Student, SelectedCell.Module);
            data.State = GetEntryState(item);
            data.Score = item.Value;
            data.StudentFullName = SelectedCell.Student.FullName;
            data.Module = (item as ModuleEntry).Module.Name;
            AssistantData = data;
            var point = cell.TranslatePoint(new Point(0, 0), Can);
            // The starting rectangle puts the assistant's bottom-right corner on the cell's
            // top-left corner. For example, a cell at (300,200) with a 150x80 assistant gives a
            // rectangle at (150,120).
            var rect = new Rect(
                new Point(point.X - Assistant.ActualWidth,
                    point.Y - Assistant.ActualHeight),
                    new Vector(Assistant.ActualWidth, Assistant.ActualHeight));
            // Tries top-left, top-right, bottom-right and bottom-left in that order and moves to
            // the first that fits. If none fits, the assistant stays where it was.
            if (TestAssistantLocation(0, rect).Item1) MoveAssistant(TestAssistantLocation(0, rect).Item2);
            else if (TestAssistantLocation(1, rect).Item1) MoveAssistant(TestAssistantLocation(1, rect).Item2);
            else if (TestAssistantLocation(2, rect).Item1) MoveAssistant(TestAssistantLocation(2, rect).Item2);
            else if (TestAssistantLocation(3, rect).Item1) MoveAssistant(TestAssistantLocation(3, rect).Item2);
        }

        /// <summary>
        /// Animates Canvas.Left and Canvas.Top to the target over 200 ms. With the default hold-end
        /// fill behaviour, the assistant stays at the target when the animation ends.
        /// </summary>
        private void MoveAssistant(Rect rect) {
            var duration = new Duration(TimeSpan.FromMilliseconds(200));
            var storyboard = new Storyboard();
            var animationX = new DoubleAnimation(rect.X, duration);
            var animationY = new DoubleAnimation(rect.Y, duration);
            Storyboard.SetTargetProperty(animationX, new PropertyPath("(Canvas.Left)"));
            Storyboard.SetTargetProperty(animationY, new PropertyPath("(Canvas.Top)"));
            storyboard.Children.Add(animationX);
            storyboard.Children.Add(animationY);
            storyboard.Begin(Assistant);
        }
        /// <summary>
        /// Returns whether the shifted rectangle lies entirely inside the main window's content,
        /// together with that rectangle. The test is that its intersection with the window area
        /// equals the rectangle itself.
        /// </summary>
        private Tuple<bool, Rect> TestAssistantLocation(int position, Rect rect) {
            var cell = GetDataGridCell();
            var frame = (System.Windows.Application.Current.MainWindow as MainWindow).Content as FrameworkElement;
            var sheetrect = new Rect(frame.TranslatePoint(new Point(0, 0), Can), new Vector(frame.ActualWidth, frame.ActualHeight));
            switch (position) {
                // top-left
                case 0:
                    return new Tuple<bool, Rect>(Rect.Intersect(sheetrect, rect) == rect, rect);
                // top-right
                case 1:
                    var rect2 = rect;
                    // Shifting right by the cell width plus the assistant width puts the
                    // assistant's left edge on the cell's right edge. For example, 150+100+150 =
                    // 400 for a 100-wide cell at x=300.
                    rect2.Offset(cell.ActualWidth + Assistant.ActualWidth, 0);
                    return new Tuple<bool, Rect>(Rect.Intersect(sheetrect, rect2) == rect2, rect2);
                // bottom-right
                case 2:
                    var rect3 = rect;
                    // Shifts both right and down, so the assistant's top-left corner meets the
                    // cell's bottom-right corner. For example, with a 30-high cell, y = 120+30+80
                    // = 230.
                    rect3.Offset(cell.ActualWidth + Assistant.ActualWidth,
                        cell.ActualHeight + Assistant.ActualHeight);
                    return new Tuple<bool, Rect>(Rect.Intersect(sheetrect, rect3) == rect3, rect3);
                // bottom-left
                case 3:
                    var rect4 = rect;
                    rect4.Offset(0, cell.ActualHeight + Assistant.ActualHeight);
                    return new Tuple<bool, Rect>(Rect.Intersect(sheetrect, rect4) == rect4, rect4);
            }
            // Any position outside 0 to 3 never fits.
            return new Tuple<bool, Rect>(false, default(Rect));
        }

        public static readonly DependencyProperty AssistantDataProperty =
            DependencyProperty.Register("AssistantData", typeof(EntryAssistantData), typeof(InputSheet),
                new PropertyMetadata(new EntryAssistantData()));

        public static readonly DependencyProperty IsValidCellProperty =
            DependencyProperty.Register("IsValidCell", typeof(bool), typeof(InputSheet),
                new PropertyMetadata(false));

        public bool IsValidCell {
            get => (bool) GetValue(IsValidCellProperty);
            set => SetValue(IsValidCellProperty, value);
        }

        private ModuleBase GetModule(EntryBase entry) {
            if (entry is ModuleEntry moduleEntry) return moduleEntry.Module;
            return null;
        }

        /// <summary>
        /// A null entry is ignored. The exam is switched first so that the page, bound to Exam,
        /// shows that exam before the entry is selected.
        /// </summary>
        public void Select(ExamBase exam, EntryBase entry) {
            if (entry == null) return;
            if (exam != Exam) Exam = exam;
            Page.Select(entry);
        }

        public void Select(ExamBase exam, Student student, ModuleBase module) {
            if (exam != Exam) Exam = exam;
            Select(exam, GetEntry(student, module));
        }

        /// <summary>
        /// Returns null when the module is not in the current session or the exam is not an ExamA.
        /// The Select overload above then ignores the request.
        /// </summary>
        private EntryBase GetEntry(Student student, ModuleBase module) {
            if (Session.Modules.Contains(module))
                if (Exam is ExamA exa)
                    return exa.GetEntry(student, module);
            return null;
        }

        /// <summary>
        /// Uses only the first selected cell. It returns null when the column has not generated
        /// content for the item, or when that content is not a ContentPresenter inside a
        /// DataGridCell.
        /// </summary>
        private DataGridCell GetDataGridCell() {
            var cells = Page.GetDataGrid().SelectedCells;
            if (!cells.Any()) return null;
            var info = cells[0];
            if (info.Column == null || info.Item == null) return null;
            var element = info.Column.GetCellContent(info.Item) as ContentPresenter;
            if (element == null) return null;
            return element.Parent as DataGridCell;
        }

        /// <summary>
        /// Preferences are saved before anything is cleared. Nulling Instance, Page and Session
        /// then runs their change callbacks, which detach every handler this sheet attached and
        /// save the page's own preferences.
        /// </summary>
        public override void Dispose() {
            PreferenceFactory.Save(this);
            PreferenceFactory.Save((Footer as ScoresTableFooter).Model);
            Instance = null;
            Page = null;
            SetValue(SessionPropertyKey, null);
            Assistant = null;
        }

        public static readonly DependencyProperty SupplementProperty = DependencyProperty.Register("Supplement",
            typeof(Supplement), typeof(InputSheet), new PropertyMetadata(null));

        public Supplement Supplement {
            get => (Supplement) GetValue(SupplementProperty);
            set => SetValue(SupplementProperty, value);
        }

        public static readonly DependencyProperty IsEmptyProperty = DependencyProperty.Register("IsEmpty",
            typeof(bool), typeof(InputSheet), new PropertyMetadata(true));

        public bool IsEmpty {
            get => (bool) GetValue(IsEmptyProperty);
            set => SetValue(IsEmptyProperty, value);
        }

        public ICommand ExportCommand { get; set; }

        internal void OpenInWord() {
            Page?.OpenInWord();
        }

        private void _openInWord(object sender, RoutedEventArgs e) => OpenInWord();

        private void _add_supplement(object sender, RoutedEventArgs e) {
            // Needs a selected student and a modifiable exam.
            if (SelectedCell?.Student == null || !Exam.IsModifiable) return;
            Supplement = Exam.Supplements[SelectedCell.Student];
            var form = new InputForm(SelectedCell.Student.FullName);
            // The supplement is bounded by the session ceiling in both directions. For example, a
            // ceiling of 20 allows values from -20 to 20.
            form.AddDouble("Supplement", Supplement.Value, -Exam.Session.Ceiling, Exam.Session.Ceiling);
            form.AddText("Reason", Supplement.Reason ?? string.Empty, 0, 255);
            form.ShowDialog();
            if (!form.Result.IsValid) return;
            // The edit goes through History, so it can be undone. Indices 0 and 1 follow the order
            // in which the fields were added to the form.
            History.Execute(new EditCommand<Supplement>(Supplement, new Dictionary<string, object> {
                { nameof(Supplement.Value), form.Result.Get<double>(0) },
                { nameof(Supplement.Reason), form.Result.Get<string>(1) }
            }));
        }

        /// <summary>
        /// Columns are index, full name, id, one per module, total, average and rank. Each row
        /// array has one slot per header and is filled by pre-incrementing i from -1. With 3
        /// modules there are 9 columns: module averages go in slots 3 to 5, the total in 6, the
        /// average in 7 and the rank in 8.
        /// </summary>
        private TextTable GatherPrintData() {
            var ret = new TextTable();
            ret.Headers.Add(Properties.Resources.Index);
            ret.Headers.Add(Properties.Resources.Fullname);
            ret.Headers.Add(Properties.Resources.Id);
            foreach (var module in Exam.Session.Modules) ret.Headers.Add(module.Name);
            ret.Headers.Add(Properties.Resources.Total);
            ret.Headers.Add(Properties.Resources.Average);
            ret.Headers.Add(Properties.Resources.Rank);
            var modularResults =
                Exam.Session.Modules.Select(x => new ModuleResult(Exam.Session, x)).ToArray();
            // Averages and ranks are requested explicitly because the rows read both from this
            // result.
            var sessionResult = new SessionResult(Exam.Session, ResultOptions.Averages | ResultOptions.Ranks);
            var rows = new List<IEnumerable<string>>(100);
            int indexer = 1;
            foreach (var student in Exam.Session.Students) {
                int i = -1;
                var arr = new string[ret.Headers.Count];
                arr[++i] = $"{indexer++}";
                arr[++i] = student.FullName;
                arr[++i] = student.Id;
                for (var k = 0; k < modularResults.Length; k++)
                    arr[++i] = modularResults[k].Averages[student].ToString();
                arr[++i] = sessionResult.Totals[student].ToString();
                arr[++i] = sessionResult.Averages[student].ToString();
                arr[++i] = sessionResult.Ranks[student].ToString();
                rows.Add(arr);
            }
            
            ret.Rows = rows;
            return ret;
        }
        /// <summary>
        /// Nothing is exported for an instance without students.
        /// </summary>
        private void _export() {
            if (!Instance.Students.Any()) return;
            // GetTempFileName creates an empty temporary file. The appended extension gives a
            // separate path that the Word table is written to.
            var path = Path.GetTempFileName() + ".docx";
            if (path != null) {
                var table = new WordTable(path, string.Empty, GatherPrintData());
                table.IsLandscape = true;
                // Right-to-left layout is used only when the running language is exactly "ar-sa".
                table.IsRTL = Application.Running.Language == "ar-sa";
                table.Save();
                Helper.OpenNewDocxFile(path);
            }
        }
        private void _addNewSession(object sender, RoutedEventArgs e) {
            // Adding a session is only offered while the instance is modifiable.
            if (Instance.IsModifiable) Misc.AddSession();
        }
    }
}
