/*
 * Hosts the students workspace over the current instance, using a StudentsSheetViewModel tied to
 * the sheet's search box. It restores scale and display type from saved preferences. The footer is
 * refreshed when the sheet loads and whenever a student or the student collection changes. Undo
 * and redo of a student edit bring that student back into the display model, and sorting uses a
 * dialog that rewrites the page's collection view. Dispose writes preferences back for the sheet
 * and for the current page if it stores its own.
 */
using Exams.Commands;
using Exams.Controls;
using Exams.ViewModels;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Exams.Views
{
	using Data;

	/// <summary>
	/// Interaction logic for StudentSheet.xaml
	/// </summary>
	public partial class StudentsSheet : SheetBase, IPreferences, IRefresh
    {
		#region Properties
		
		public static readonly DependencyProperty ModelProperty = DependencyProperty.Register(nameof(Model), typeof(StudentsSheetViewModel), typeof(StudentsSheet));
		public StudentsSheetViewModel Model
		{
			get { return (StudentsSheetViewModel)GetValue(ModelProperty); }
			set { SetValue(ModelProperty, value); }
		}
		
		public static readonly DependencyProperty OpenReportCardCommandProperty = DependencyProperty.Register(nameof(OpenReportCardCommand), typeof(ICommand), typeof(StudentsSheet));
		public ICommand OpenReportCardCommand
		{
			get { return (ICommand)GetValue(OpenReportCardCommandProperty); }
			set { SetValue(OpenReportCardCommandProperty, value); }
		}

		public ICommand SortCommand { get; set; }

		#endregion

		private InstanceBase Instance;

        public StudentsSheet() : base(SheetType.Students)
        {
			// The footer is built before InitializeComponent and receives this sheet as its Sheet.
			Footer = new StudentsSheetFooter(this);
			_setCommands();

			InitializeComponent();

			History = Exams.History.Create(this);
			ImageHub.Initialize();

			Instance = Document.Current.Instance;
			Instance.StudentModified += Instance_StudentModified;
			Instance.StudentsCollectionModified += Instance_StudentsCollectionModified;

			// Must follow InitializeComponent, which creates _searchBox, and precede
			// _setPreferences, which writes into Model.DisplayModel.
			Model = new StudentsSheetViewModel(Instance, _searchBox);
			_setPreferences();
			
			Loaded += StudentsSheet_Loaded;
		}

		/// <summary>
		/// Runs the full setup first, then, when addingView is true, starts adding a student
		/// through the model's command.
		/// </summary>
		public StudentsSheet(bool addingView) : this()
		{
			if(addingView)
				Model.AddStudentCommand.Execute(null);
		}

		private void Instance_StudentModified(object sender, ModificationEventArgs e) => Model.DisplayModel.RefreshFooter();

		public override void OnHistoryAction(IHistoryCommand command, CommandDirection action)
		{
			if (command is EditCommand<Student> ec)
			{
				// Only undo and redo reselect the edited student; other directions leave the
				// display model alone.
				if (action == CommandDirection.Undo || action == CommandDirection.Redo)
				{
					Model.DisplayModel.Student = ec.Item;
				}
			}
		}

		private void Instance_StudentsCollectionModified(object sender, ModificationEventArgs args) => Model.DisplayModel.RefreshFooter();

		private void _setCommands()
		{
			SortCommand = new BasicCommand(x =>
			{
				_sortList();
			});
		}

		private void _sortList()
		{
			var input = new InputForm(string.Empty);
			var values = new string[] { nameof(Person.LastName), nameof(Person.FirstName), nameof(Person.Id), nameof(Person.Birthdate), nameof(Person.PlaceOfBirth) };
			var display = new string[] { Properties.Resources.LastName, Properties.Resources.FirstName, Properties.Resources.Id, Properties.Resources.Birthdate, Properties.Resources.PlaceOfBirth };
			// The choice is a property name string and defaults to LastName; SortDescription later
			// sorts by that property.
			input.AddSelection("Sort", values, display, values.First(), InputFormDisplay.List);

			var directions = new ListSortDirection[] { ListSortDirection.Ascending, ListSortDirection.Descending };
			var displays = new string[] { "A-Z", "Z-A" };
			input.AddSelection("Direction", directions, displays, directions.First(), InputFormDisplay.HorizontalSelect);

			input.ShowDialog();
			if(input.Result.IsValid)
			{
				// Indices 0 and 1 follow the order in which the two selections were added.
				var sortProperty = input.Result.Get<string>(0);
				var sortDirection = input.Result.Get<ListSortDirection>(1);

				var view = Model.DisplayModel.Page.GetStudentsCollectionView();
				// Clearing first makes the chosen key the only sort, so choosing FirstName with
				// Z-A replaces any earlier LastName sort.
				view.SortDescriptions.Clear();
				view.SortDescriptions.Add(new SortDescription(sortProperty, sortDirection));
				view.Refresh();
			}
		}

		private void StudentsSheet_Loaded(object sender, RoutedEventArgs e)
		{
			Model.DisplayModel.RefreshFooter();
		}
		
		private void _setPreferences()
		{
			// Defaults apply when nothing is saved: Scale 1 and display type 1, cast from int to
			// StudentDisplayType.
			var pm = PreferenceFactory.Query(this);
			Scale = pm.Get("Scale", 1d);
			Model.DisplayModel.DisplayType = (StudentDisplayType)pm.Get("Display", 1);
		}
		public void GetPreferences(IDictionary<string, object> h)
		{
			h.Add("Scale", Scale);
			h.Add("Display", (int)Model.DisplayModel.DisplayType);
		}
		
		public override void Dispose()
		{
			// The model is disposed before the preferences are saved, and the saved values still
			// read Model.DisplayModel.DisplayType.
			Model.Dispose();
			Instance.StudentModified -= Instance_StudentModified;
			Instance.StudentsCollectionModified -= Instance_StudentsCollectionModified;

			PreferenceFactory.Save(this);
			if (Model.DisplayModel.Page != null)
			{
				if (Model.DisplayModel.Page is IPreferences lsb) PreferenceFactory.Save(lsb);
			}

			base.Dispose();
		}

		#region IRefresh

		public void Refresh()
		{
		}

		public void Refresh(params object[] items)
		{
		}

		#endregion

		public string PreferenceId => "Spaces/Students";

		private void _showSummary(object sender, RoutedEventArgs e)
		{
			if (Model.DisplayModel.Student != null)
				new StudentResultSummary { Student = Model.DisplayModel.Student }.ShowDialog();
		}

		private void _searching_student(object sender, string value)
		{
		}
	}
}
