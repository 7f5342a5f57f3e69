/*
 * Hosts the results workspace over a ResultsSheetViewModel for the current instance, with a side
 * pane whose column width follows IsPaneOpened. Both Refresh overloads forward to the model and
 * ignore any items passed. On Dispose, the model's page preferences are saved when a page exists,
 * then the sheet's own scale and pane width.
 */
using System.Windows;

namespace Exams.Views
{
	using Exams.ViewModels;

	/// <summary>
	/// Interaction logic for ResultsSheet.xaml
	/// </summary>
	public partial class ResultsSheet : SheetBase, IRefresh, IPreferences
    {
		public static readonly DependencyProperty ModelProperty = DependencyProperty.Register(nameof(Model), typeof(ResultsSheetViewModel), typeof(ResultsSheet));
		public ResultsSheetViewModel Model
		{
			get { return (ResultsSheetViewModel)GetValue(ModelProperty); }
			set { SetValue(ModelProperty, value); }
		}

		public static readonly DependencyProperty IsPaneOpenedProperty = DependencyProperty.Register(nameof(IsPaneOpened), typeof(bool), typeof(ResultsSheet), new FrameworkPropertyMetadata(false, _isPaneOpenedChanged));
		public bool IsPaneOpened
		{
			get { return (bool)GetValue(IsPaneOpenedProperty); }
			set { SetValue(IsPaneOpenedProperty, value); }
		}
		/// <summary>
		/// Opening sets the pane column to 320 pixels and closing sets it to 0. The content column
		/// stays at one star either way, so it takes the remaining width. The default is false and
		/// WPF raises no callback for a default, so the widths from the XAML hold until the first
		/// change.
		/// </summary>
		private static void _isPaneOpenedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var rs = d as ResultsSheet;
			if((bool)e.NewValue == true)
			{
				rs.paneColumn.Width = new GridLength(320);
				rs.contentColumn.Width = new GridLength(1.0, GridUnitType.Star);
			}
			else
			{
				rs.paneColumn.Width = new GridLength(0);
				rs.contentColumn.Width = new GridLength(1.0, GridUnitType.Star);
			}
		}
		public string PreferenceId => "Spaces/Results";
		public ResultsSheet() : base(SheetType.Results)
        {
            InitializeComponent();
			Footer = new ResultsSheetFooter(this);
            Model = new ResultsSheetViewModel() { Instance = Document.Current.Instance };
            // the Assessment button's parameter is bound once the page is loaded
            Loaded += (s, e) => Commands.ApplicationCommandManager.InvalidateRequerySuggested();
            _setPreferences();
        }

		private void _setPreferences()
		{
			var prefs = PreferenceFactory.Query(this);
			Scale = prefs.Get("Scale", 1d);
			IsPaneOpened = prefs.Get("Pane.Width", 0d) > 0;
		}
				
		public void GetPreferences(System.Collections.Generic.IDictionary<string,object> h)
		{
			h.Add("Scale", Scale);
			// Records the pane column's current width, for example 320 while the pane is open and
			// 0 after IsPaneOpened was set back to false.
			h.Add("Pane.Width", paneColumn.Width.Value);
		}

		#region IRefresh

		public void Refresh()
		{
			Model.Refresh();
		}

		public void Refresh(params object[] items)
		{
			Model.Refresh();
		}
		
		#endregion

		public override void Dispose()
		{
			if (Model.Page != null)
			{
				PreferenceFactory.Save(Model.Page);
			}

			PreferenceFactory.Save(this);
		}
	}
}
