using Exams.Data;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using static Exams.Views.ModuleResults;

namespace Exams.Views
{
    /// <summary>
    /// The results of the whole class over the year: total, average, mention and rank, narrowed
    /// by an analysis rule.
    /// </summary>
    public partial class FullYearResult : ResultBase
    {
        public FullYearResult()
        {
            Level = Viewer.Current.Instance;
            InitializeComponent();
            PreferenceFactory.RestoreTableLayout(View);
            Compute();
        }

        public InstanceBase Level { get; }

        public override string PreferenceId => "Spaces/Results/FullYear";

        protected override void Compute()
        {
            Filter(Rule);
        }

        /// <summary>
        /// Keeps the students whose year average meets the rule, and whose sex it names, then
        /// ranks them among the whole class; no rule or the None rule keeps every student.
        /// </summary>
        public override void Filter(AnalysisRule rule)
        {
            base.Filter(rule);
            IEnumerable<Student> students = Level.Students;
            if (IsFiltered)
            {
                var all = new InstanceResult(Level);
                students = students.Where(x => Matches(rule, all.Averages[x], Level.Ceiling) && rule.Sex.HasFlag(x.Sex));
            }
            var result = new InstanceResult(Level, students.ToArray(), ResultOptions.Averages | ResultOptions.Ranks | ResultOptions.Totals | ResultOptions.Mentions);
            var items = result.Students.Select((x, i) => new ModuleResultItem
            {
                Index = i + 1,
                Student = x,
                Total = Level.Math.Round(result.Totals[x]),
                Average = result.Averages[x],
                Rank = result.Ranks[x],
                Mention = result.Mentions[x] ?? string.Empty
            }).ToList();
            IsEmpty = !items.Any();
            View.ItemsSource = items;
        }

        /// <summary>
        /// Exports the rows in the grid's order and columns to Word, titled by the class's name.
        /// </summary>
        public override string Serialize()
        {
            var getter = new GridDataFetcher<ModuleResultItem>(View);
            getter.Add(x => x.Index.ToString());
            getter.Add(x => x.Student.FullName);
            getter.Add(x => x.Total.ToString());
            getter.Add(x => x.Average.ToString());
            getter.Add(x => x.Mention);
            getter.Add(x => x.Rank.ToString());
            return Helper.Export(new GridWordTable(getter.GetTable(GetElementName())), GetElementName());
        }

        private void View_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            if (e.Row.Item is ModuleResultItem item)
                item.Index = e.Row.GetIndex() + 1;
        }

        public override IEnumerable<Student> GetStudents() => View.Items.Cast<ModuleResultItem>().Select(x => x.Student);

        protected override string GetElementName() => Level.Name;

        public override void GetPreferences(IDictionary<string, object> h)
        {
            PreferenceFactory.SaveTableLayout(View);
        }
    }
}
