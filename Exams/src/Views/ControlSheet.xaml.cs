/*
 * Hosts the control space sheet, which shows one ControlPageBase at a time through Page. Setting
 * SelectedIndex to 0–3 builds the general, modules, sessions or rating page. The Page callback
 * then saves the outgoing page's preferences, sets View to match the new page and asks commands to
 * requery. Setting a non-null Session instead shows a modules page with SelectedIndex at -1, so
 * choosing an index and choosing a session each clear the other. The sheet also keeps the
 * teacher's picture current through Person.ImageChanged, which Dispose unhooks while saving
 * preferences.
 */
using System.Collections.Generic;
using System.Windows;
using System.Linq;
using System.Windows.Media.Imaging;
using Exams.Commands;

namespace Exams.Views
{

    /// <summary>
    /// Interaction logic for ControlSheet.xaml
    /// </summary>
    public partial class ControlSheet : SheetBase, IPreferences, IRefresh
    {

        /// <summary>
        /// The numeric values match the SelectedIndex order used by _selectedIndexChanged.
        /// </summary>
        public enum ControlSheetView { General = 0, Modules = 1, Sessions = 2, Ratings = 3 }

        public static readonly DependencyProperty TeacherImageProperty = DependencyProperty.Register("TeacherImage", typeof(BitmapImage), typeof(ControlSheet));
        public static readonly DependencyProperty InstanceProperty = DependencyProperty.Register("Instance", typeof(Data.InstanceBase), typeof(ControlSheet));
        /// <summary>
        /// The default of -1 makes the constructor's first assignment of 0 count as a change and
        /// fire _selectedIndexChanged. A value of -1 means no index-chosen page is shown.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty = DependencyProperty.Register("SelectedIndex", typeof(int), typeof(ControlSheet), new PropertyMetadata(-1, _selectedIndexChanged));
        public static readonly DependencyProperty PageProperty = DependencyProperty.Register("Page", typeof(ControlPageBase), typeof(ControlSheet), new PropertyMetadata(null, _pageChanged));
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(Data.SessionBase), typeof(ControlSheet), new PropertyMetadata(null, _sessionChanged));
        public static readonly DependencyProperty ListSourceProperty = DependencyProperty.Register("ListSource", typeof(IEnumerable<string>), typeof(ControlSheet));
        public static readonly DependencyProperty ViewProperty = DependencyProperty.Register("View", typeof(ControlSheetView), typeof(ControlSheet), new PropertyMetadata(ControlSheetView.General));

        /// <summary>
        /// Opens on the general page and creates the sheet's own History. The path constructor
        /// below does neither; it sets ListSource and lets the path pick the page instead.
        /// </summary>
        public ControlSheet() : base(SheetType.Control)
        {
            this.InitializeComponent();
            Instance = Document.Current.Instance;
            History = Exams.History.Create(this);
            this.DataContext = this;
            // The handler stays attached, keeping the sheet referenced, until Dispose removes it.
            Person.ImageChanged += Person_ImageChanged;
            // The converter is called directly with no target type, parameter or culture, and the
            // result is kept only if it is a BitmapImage.
            TeacherImage = new Converters.ItemImageSourceConverter().Convert(Instance.Teacher, null, null, null) as BitmapImage;
            // Changing the value from -1 to 0 runs _selectedIndexChanged, which builds the general
            // page.
            SelectedIndex = 0;
            _setPreferences();
        }


        public ControlSheet(ControlPath path) : base(SheetType.Control)
        {
            this.InitializeComponent();
            this.TabIndex = -1;
            Instance = Document.Current.Instance;
            this.DataContext = this;
            this.ListSource = new string[] { Exams.Properties.Resources.Class, Exams.Properties.Resources.School };
            Person.ImageChanged += Person_ImageChanged;
            TeacherImage = new Converters.ItemImageSourceConverter().Convert(Instance.Teacher, null, null, null) as BitmapImage;
            _setPreferences();
            // Runs last, so Instance is already set when the path picks a page or session.
            _analyse(path);
        }


        /// <summary>
        /// Undo actions return early; only done or redone commands are handled. Module or
        /// ModuleFamily commands switch to the modules page. If SelectedIndex was already 1, no
        /// callback runs and the current modules page is kept. For an edit of a ModuleA1, that
        /// page's model is pointed at the edited module. Any other command returns to the general
        /// page unless the sessions or modules page is showing.
        /// </summary>
        public override void OnHistoryAction(IHistoryCommand command, CommandDirection action)
        {
            if (action == CommandDirection.Undo)
                return;

            if (command is CommandBase cmd
                && (cmd.TargetGroupName == "Module" || cmd.TargetGroupName == "ModuleFamily"))
            {
                SelectedIndex = 1;
                if (command is EditCommand<Exams.Data.ModuleA1> sel)
                    (Page as ControlModulesPage).Model.Module = sel.Item;
            }
            else if (!(Page is ControlSessionsPage) && !(Page is ControlModulesPage))
            {
                // If the index is already 0 no callback fires, so the general page is not rebuilt.
                SelectedIndex = 0;
            }
        }

        private void _analyse(ControlPath path)
        {
            // A Class target selects the general page. A Session target sets Session, whose
            // callback shows a modules page. Any other target changes nothing.
            if (path.Target == ControlPath.ControlTarget.Class)
                this.SelectedIndex = 0;
            else if (path.Target == ControlPath.ControlTarget.Session)
            {
                this.Session = path.Session;
                _ = this.Page;
            }
        }

        private void Person_ImageChanged(Person obj)
        {
            // Only a change to the teacher's image refreshes TeacherImage.
            if (obj == Instance.Teacher)
                TeacherImage = new Converters.ItemImageSourceConverter().Convert(obj, null, null, null) as BitmapImage;
        }

        public BitmapImage TeacherImage
        {
            get { return (BitmapImage)this.GetValue(TeacherImageProperty); }
            set { this.SetValue(TeacherImageProperty, value); }
        }

        private void _setPreferences()
        {
            PreferenceFactory factory = PreferenceFactory.Query(this);
            this.Scale = factory.Get("Scale", 1.0);
        }

        public override void Dispose()
        {
            Person.ImageChanged -= Person_ImageChanged;
            PreferenceFactory.Save(this);

            // The current page is saved here because _pageChanged only saves pages as they are
            // replaced.
            if (this.Page != null && !string.IsNullOrEmpty(this.Page.PreferenceId))
                PreferenceFactory.Save(this.Page);
        }

        public Data.InstanceBase Instance
        {
            get { return (Data.InstanceBase)this.GetValue(InstanceProperty); }
            set { this.SetValue(InstanceProperty, value); }
        }

        public int SelectedIndex
        {
            get { return (int)this.GetValue(SelectedIndexProperty); }
            set { this.SetValue(SelectedIndexProperty, value); }
        }

        /// <summary>
        /// Any index other than -1 clears Session and then builds a fresh page. Indexes above 3
        /// clear Session but keep the old page. A value of -1 leaves Page alone, which lets
        /// _sessionChanged set -1 and then install its own page.
        /// </summary>
        private static void _selectedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ControlSheet uc = d as ControlSheet;
            int index = (int)e.NewValue;

            if (index != -1)
            {
                // _sessionChanged ignores null, so clearing Session here neither recurses nor
                // replaces the page.
                uc.Session = null;

                if (index == 0)
                    uc.Page = new ControlGeneralPage(uc.Instance);
                else if (index == 1)
                    uc.Page = new ControlModulesPage();
                else if (index == 2)
                    uc.Page = new ControlSessionsPage();
                else if (index == 3)
                    uc.Page = new ControlRatingPage();
            }
        }

        public ControlPageBase Page
        {
            get { return (ControlPageBase)this.GetValue(PageProperty); }
            set { this.SetValue(PageProperty, value); }
        }

        private static void _pageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ControlSheet uc = d as ControlSheet;

            // Saves the outgoing page only when it has a preference id, so each page switch keeps
            // its column widths.
            if (e.OldValue is ControlPageBase old && !string.IsNullOrEmpty(old.PreferenceId))
                PreferenceFactory.Save(old);

            if (e.NewValue is ControlModulesPage)
                uc.View = ControlSheetView.Modules;
            else if (e.NewValue is ControlGeneralPage)
                uc.View = ControlSheetView.General;
            else if (e.NewValue is ControlSessionsPage)
                uc.View = ControlSheetView.Sessions;
            else if (e.NewValue is ControlRatingPage)
                uc.View = ControlSheetView.Ratings;

            // Asks bound commands to re-evaluate CanExecute now that a different page is shown.
            Exams.Commands.ApplicationCommandManager.InvalidateRequerySuggested();
        }

        public Data.SessionBase Session
        {
            get { return (Data.SessionBase)this.GetValue(SessionProperty); }
            set { this.SetValue(SessionProperty, value); }
        }

        private static void _sessionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a non-null session switches pages. SelectedIndex is set to -1 first because its
            // callback ignores -1, so Session is not cleared again and the modules page set next
            // stays in place.
            if (e.NewValue is Data.SessionBase)
            {
                (d as ControlSheet).SelectedIndex = -1;
                (d as ControlSheet).Page = new ControlModulesPage();
            }
        }

        public void GetPreferences(IDictionary<string, object> h)
        {
            // _setPreferences reads this value back, defaulting to 1.0.
            h.Add("Scale", this.Scale);
        }

        public void Refresh()
        {
            
        }

        /// <summary>
        /// With no items this defers to the empty Refresh(). Otherwise the first item is cast to
        /// ControlPath, so it must be one, and any later items are ignored.
        /// </summary>
        public void Refresh(params object[] items)
        {
            if (items == null || !items.Any())
            {
                Refresh();
                return;
            }

            _analyse((ControlPath)items[0]);
        }

        public IEnumerable<string> ListSource
        {
            get { return (IEnumerable<string>)this.GetValue(ListSourceProperty); }
            set { this.SetValue(ListSourceProperty, value); }
        }

        public string PreferenceId
        {
            get { return "Spaces/Control"; }
        }

        public ControlSheetView View
        {
            get { return (ControlSheetView)this.GetValue(ViewProperty); }
            set { this.SetValue(ViewProperty, value); }
        }
    }

}
