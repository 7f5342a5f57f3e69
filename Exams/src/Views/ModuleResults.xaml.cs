/*
 * Builds the per-student results table for one module in one session and narrows it by an analysis
 * rule. Setting both Session and Module recomputes the list, and changing either one clears any
 * filter first. Compute either rebuilds the full list or reapplies the current Rule. Each filter
 * picks students from the session by average, mention or pass/fail, then by sex, and hands them to
 * _populate. _populate ranks and rounds them into rows bound to the grid. Serialize exports the
 * rows in the grid's order, and the grid's column layout is restored at construction and saved on
 * request.
 */
using Exams.Data;
using Exams.Models;
using Exams.Rating;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Exams.Views
{
    public partial class ModuleResults : ResultBase
    {
        /// <summary>
        /// While true, Compute returns at once without touching Items.
        /// </summary>
        private bool Beginning;

        public ModuleResults()
        {
            // Level and the export command are set before InitializeComponent, and the saved
            // column layout is applied after it, because the grid named View exists only once the
            // markup has loaded.
            Level = Viewer.Current.Instance;
            _setcommands();

            InitializeComponent();
            _setPreferences();
        }

        private void _setcommands()
        {
            ExportCommand = new Commands.BasicCommand(x => Serialize(), null);
        }

        public InstanceBase Level { get; }
        
        public ModuleBase Module
        {
            get => (ModuleBase)GetValue(ModuleProperty);
            set => SetValue(ModuleProperty, value);
        }

        public SessionBase Session
        {
            get => (SessionBase)GetValue(SessionProperty);
            set => SetValue(SessionProperty, value);
        }

        public static readonly DependencyProperty ModuleProperty =
            DependencyProperty
                .Register("Module", typeof(ModuleBase), typeof(ModuleResults), 
                    new PropertyMetadata(null, _moduleChanged));

        public static readonly DependencyProperty SessionProperty =
            DependencyProperty
                .Register("Session", typeof(SessionBase), typeof(ModuleResults),
                    new PropertyMetadata(null, _sessionChanged));

        /// <summary>
        /// Recomputes only when a session arrives while a module is already set; any other change,
        /// including clearing the session, resets the filter flag and empties the list.
        /// </summary>
        static void _sessionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var sheet = d as ModuleResults;

            if(e.NewValue is SessionBase && sheet.Module != null)
            {
                sheet.IsFiltered = false;
                sheet.Compute();
            }
            else
            {
                sheet.IsFiltered = false;
                sheet.Items = null;
            }
        }

        /// <summary>
        /// The list is built only when the new module is a ModuleA1 and a session is set; any other
        /// module type, or null, clears the filter flag and the list.
        /// </summary>
        static void _moduleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var sheet = d as ModuleResults;

            if(e.NewValue is ModuleA1 && sheet.Session != null)
            {
                sheet.IsFiltered = false;
                sheet.Compute();
            }
            else
            {
                sheet.IsFiltered = false;
                sheet.Items = null;
            }
        }

        /// <summary>
        /// Compute runs while IsFiltered still holds its old value, and the flag is cleared only
        /// afterwards.
        /// </summary>
        void unfilter() {
            Compute();
            IsFiltered = false;
        }

        /// <summary>
        /// A null rule or the None pattern shows every student; the other patterns rebuild Items
        /// from a filtered student array.
        /// </summary>
        public override void Filter(AnalysisRule rule)
        {
            base.Filter(rule);

            if(rule == null) {
                unfilter();
                return;
            }

            switch(rule.Pattern) {
                case AnalysisPattern.Mention:
                    _applyMention(rule);
                    break;

                case AnalysisPattern.Range:
                    _applyRange(rule);
                    break;

                case AnalysisPattern.Fail:
                    _applySuccess(false);
                    break;

                case AnalysisPattern.Succes:
                    _applySuccess(true);
                    break;

                case AnalysisPattern.None:
                    unfilter();
                    break;
            }
        }

        /// <summary>
        /// A grid row for one student; Index is a dependency property so the number that
        /// View_LoadingRow writes shows up in the bound "#" column.
        /// </summary>
        public class ModuleResultItem : DependencyObject, IStudent 
        {
            public static readonly DependencyProperty IndexProperty =
                DependencyProperty
                    .Register("Index", typeof(int), typeof(ModuleResults), 
                        new PropertyMetadata(0));
            
            public int Index
            {
                get { return (int)GetValue(IndexProperty); }
                set { SetValue(IndexProperty, value); }
            }

            public Student Student { get; set; }
            public double Total { get; set; }
            public double Average { get; set; }
            public Rank Rank { get; set; }
            public string Mention { get; set; }
        }

        public static readonly DependencyProperty ItemsProperty =
            DependencyProperty
                .Register("Items", typeof(List<ModuleResultItem>), typeof(ModuleResults),
                    new PropertyMetadata(null));

        public List<ModuleResultItem> Items
        {
            get => (List<ModuleResultItem>)GetValue(ItemsProperty);
            set => SetValue(ItemsProperty, value);
        }

        public override string PreferenceId => "Spaces/Results";

        /// <summary>
        /// IsFiltered chooses between reapplying the current Rule and listing every student of the
        /// session.
        /// </summary>
        protected override void Compute()
        {
            if(Beginning)
                return;
            
            if(IsFiltered)
                Filter(Rule);
            else
                _populate(Session.Students.ToArray());
        }

        /// <summary>
        /// The pass mark is half the module ceiling. For example, with a ceiling of 20, an average
        /// of 10 passes and 9.99 fails. A NaN average makes both comparisons false, so such a
        /// student appears in neither list.
        /// </summary>
        private void _applySuccess(bool passed)
        {
            var mdm = new ModuleResult(Session, Module);
            
            var students = Session.Students.Where(x => passed 
                ? mdm.Averages[x] >= Module.Ceiling / 2d
                : mdm.Averages[x] < Module.Ceiling / 2d);

            // Rule.Sex is treated as a set of flags, and a student is kept only if that student's
            // Sex bit is set in it.
            students = students.Where(x => Rule.Sex.HasFlag(x.Sex)).ToArray();
            _populate(students.ToArray());
        }

        /// <summary>
        /// Both bounds are inclusive and NaN averages are excluded. For example, with Min 10 and
        /// Max 12, an average of 12 is kept and 12.01 is not.
        /// </summary>
        private void _applyRange(AnalysisRule rule)
        {
            if(rule.Pattern == AnalysisPattern.Range) {
                var mdm = new ModuleResult(Session, Module);
                
                var students = Session.Students.Where(x => {
                    var average = mdm.Averages[x];
                    return !double.IsNaN(average) && average >= rule.Min && average <= rule.Max;
                });
                
                students = students.Where(x => Rule.Sex.HasFlag(x.Sex)).ToArray();
                _populate(students.ToArray());
            }
        }

        /// <summary>
        /// The mention is rated from the unrounded average and then matched against the rule's
        /// mention with CompareIgnoreCaseAndSpace.
        /// </summary>
        private void _applyMention(AnalysisRule rule)
        {
            var dm = new ModuleResult(Session, Module);

            var students = Session.Students
                .Where(x => CompareIgnoreCaseAndSpace(RatingService.Default.Get(dm.Averages[x], Module.Ceiling), rule.Mention))
                .Where(x => Rule.Sex.HasFlag(x.Sex));

            _populate(students.ToArray());
        }

        /// <summary>
        /// Only the given students are passed to ModuleResult, with both the Average and Rank
        /// options. IsEmpty is set before Items so that it holds the right value when the grid
        /// receives the new list.
        /// </summary>
        private void _populate(Student[] students)
        {
            var items = new List<ModuleResultItem>();
            var mdm = new ModuleResult(Session, Module, students, Data.ResultOptions.Average | Data.ResultOptions.Rank);
            var index = 0;

            foreach (var x in students)
                _addStudent(items, mdm, x, index++);

            IsEmpty = !items.Any();
            Items = items;
        }

        /// <summary>
        /// The session's own Math is used when present, and the instance's Math otherwise.
        /// </summary>
        private void _addStudent(List<ModuleResultItem> list, ModuleResult map, Student student, int order) {
            var math = Session.Math ?? Session.Instance.Math;

            var item = new ModuleResultItem {
                Index = order,
                Student = student,
                Total = math.Round(map.Averages[student]),
                Average = math.Round(map.Averages[student]),
                Rank = map.Ranks[student],
            };
            // The mention comes from the rounded Average. An empty string takes the place of a
            // null rating, so the cell and the export never get null.
            item.Mention = RatingService.Default.Get(item.Average, Module.Ceiling) ?? string.Empty;

            list.Add(item);
        }

        /// <summary>
        /// Rows are fetched through the grid, so the export follows what View currently shows. The
        /// five columns match the grid's columns.
        /// </summary>
        public override string Serialize()
        {
            var getter = new GridDataFetcher<ModuleResultItem>(View);
            getter.Add(x => x.Index.ToString());
            getter.Add(x => x.Student.FullName);
            getter.Add(x => x.Average.ToString());
            getter.Add(x => x.Mention);
            getter.Add(x => x.Rank.ToString());

            return Helper.Export(new GridWordTable(getter.GetTable(Module.Name)), Module.Name);
        }
        public override string Assess() => null;

        /// <summary>
        /// Renumbers rows from 1 in the order they are displayed, which replaces the 0-based index
        /// set in _populate.
        /// </summary>
        private void View_LoadingRow(object sender, DataGridRowEventArgs e) {
            var item = e.Row.Item as ModuleResultItem;
            if(item != null)
                item.Index = e.Row.GetIndex() + 1;
        }

        /// <summary>
        /// Reads through the default collection view, so any sorting applied in the grid carries
        /// over to the returned students.
        /// </summary>
        public override IEnumerable<Student> GetStudents() {
            return System.Windows.Data.CollectionViewSource.GetDefaultView(Items)
                .Cast<IStudent>()
                .Select(x => x.Student);
        }

        protected override string GetElementName() => Module.Name;

        private void _setPreferences() {
            PreferenceFactory.RestoreTableLayout(View);
        }

        /// <summary>
        /// The dictionary is left untouched; only the grid's column layout is saved.
        /// </summary>
        public override void GetPreferences(IDictionary<string, object> h) {
            PreferenceFactory.SaveTableLayout(View);
        }

        public static readonly DependencyProperty ExportCommandProperty =
            DependencyProperty.Register("ExportCommand", typeof(ICommand), typeof(ModuleResults), new PropertyMetadata(null));

        public ICommand ExportCommand
        {
            get { return (ICommand)GetValue(ExportCommandProperty); }
            set { SetValue(ExportCommandProperty, value); }
        }
    }
}
