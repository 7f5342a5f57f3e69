/*
 * Builds a table of a student's averages, ranks and mentions: one row per session the student
 * takes part in, then a final General row from the whole-instance result. Fill runs whenever
 * Student changes or the window becomes visible. It sets Data to null while the window is hidden
 * or has no student, so results are only computed for a shown window.
 */
using LiveCharts;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Exams.Views
{
	using Controls;
	using Data;

	/// <summary>
	/// Interaction logic for StudentResultSummary.xaml
	/// </summary>
	public partial class StudentResultSummary : ModalWindow
    {
		/// <summary>
		/// Row type for Data; a list holds one row per session plus the general row.
		/// </summary>
		[Browsable(false)]
		public class DataModel
		{
			public string Title { get; set; }
			public double Average { get; set; }
			public Rank Rank { get; set; }
			public string Mention { get; set; }
		}

		public static readonly DependencyProperty DataProperty = DependencyProperty.Register(nameof(Data), typeof(List<DataModel>), typeof(StudentResultSummary));
		public List<DataModel> Data
		{
			get { return (List<DataModel>)GetValue(DataProperty); }
			set { SetValue(DataProperty, value); }
		}

		public string PreferenceId { get; } = "SSummaryForm";

		public static readonly DependencyProperty StudentProperty = DependencyProperty.Register(nameof(Student), typeof(Student), typeof(StudentResultSummary));
		public Student Student
		{
			get { return (Student)GetValue(StudentProperty); }
			set { SetValue(StudentProperty, value); }
		}

		public StudentResultSummary()
		{
			InitializeComponent();
		}

		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);

			if (e.Property == StudentProperty)
			{
				Fill();
			}

			// Recomputing on every show picks up results that changed while the window was hidden,
			// since hiding leaves Data null.
			if (e.Property == VisibilityProperty && Visibility == System.Windows.Visibility.Visible)
			{
				Fill();
			}
		}

		private void Fill()
		{
			if (Student == null || Visibility != System.Windows.Visibility.Visible)
			{
				Data = null;
				return;
			}

			var list = new List<DataModel>();

			var instance = Document.Current.Instance;
			// Only sessions that include the student are kept, so each per-session lookup below is
			// indexed by a student that session covers. A student in 2 of 3 sessions gets 2 rows
			// here.
			var results = instance.Sessions.Where(y=>y.Includes(Student)).Select(x => new SessionResult(x, Student, ResultOptions.AllowDisplayAll)).ToList();
			for (int i = 0; i < results.Count; i++)
			{
				var session = results[i].Session;
				if (session.Includes(Student))
				{
					var m = new DataModel() { Title = session.Name, Average = results[i].Averages[Student], Mention = results[i].Mentions[Student], Rank = results[i].Ranks[Student] };
					list.Add(m);
				}
			}

			// add general average
			var ir = new InstanceResult(instance, Student, ResultOptions.AllowDisplayAll);
			// The General row is always appended last, so with 2 sessions the list has 3 rows.
			var general = new DataModel() { Title = Properties.Resources.General, Average = ir.Averages[Student], Mention = ir.Mentions[Student], Rank = ir.Ranks[Student] };
			list.Add(general);

			Data = list;
		}
    }
}
