/*
 * Backs the results screen: the user picks a full year, a session or a module through commands and
 * dialogs, and the matching dependency-property callback sets the three mode flags, builds a new
 * results page and updates IsEmpty. Setting Page saves the outgoing page's preferences and
 * rebuilds Assessment from whichever mode flag is true, so every callback sets the flags before
 * it assigns Page. Filtering works on the current Page through a dialog seeded with the last
 * FilterRule, and Refresh recomputes both the page and its assessment. All state lives in
 * dependency properties, so callbacks fire only when a value actually changes.
 */
using Exams.Commands;
using Exams.Data;
using Exams.Properties;
using Exams.Views;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Exams.ViewModels
{
    /// <summary>
    /// Being a DependencyObject, every bindable value below is a dependency property, and the
    /// object belongs to the thread that created it.
    /// </summary>
    public class ResultsSheetViewModel : DependencyObject
    {
        public ResultsSheetViewModel() { _setCommands(); }
        /// <summary>
        /// The session and module lambdas pass the parameter on to helpers that ignore it, and the
        /// helpers' bool results are dropped.
        /// </summary>
        private void _setCommands()
        {
            FilterCommand = new BasicCommand(_filter);
            // Clears the page filter by passing null but leaves FilterRule as it was, so the next
            // filter dialog opens with the last rule.
            UndoFilterCommand = new BasicCommand(x => { Page?.Filter(null); });
            // Only a change of IsFullYear to true runs the callback that clears the other flags
            // and creates the full-year page; if it is already true, nothing is rebuilt.
            SelectFullYearCommand = new BasicCommand(x => { IsFullYear = true; });
            SelectSessionCommand = new BasicCommand(x => { _selectSession(x); });
            SelectModuleCommand = new BasicCommand(x => { _selectModule(x); });
            ExportCommand = new BasicCommand(x => { Page?.Serialize(); });
        }

        /// <summary>
        /// Does nothing without a page. The dialog receives the current FilterRule; a non-null rule
        /// from GetRule is stored in FilterRule and applied to the page in one step, while a null
        /// rule leaves both untouched.
        /// </summary>
        private void _filter(object obj)
        {
            if (Page == null) return;
            var frm = IsModule ? new Exams.Views.ResultsFilterDialog(Module, FilterRule)
                : IsSession ? new Exams.Views.ResultsFilterDialog(Session, FilterRule)
                : new Exams.Views.ResultsFilterDialog(Instance, FilterRule);
            frm.ShowDialog();
            if (frm.GetRule() != null && Page != null)
                Page.Filter(FilterRule = frm.GetRule());
        }

        /// <summary>
        /// Returns true only when the dialog has a selected item; otherwise Module and
        /// ModuleSession keep their values.
        /// </summary>
        private bool _selectModule(object obj)
        {
            var vue = new Views.ModuleSelectorDialog(Instance, greenOnly: true, fullYearAllowed: false);
            vue.ShowDialog();
            if (vue.SelectedItem != null)
            {
                // ModuleSession must be set first: the Module callback reads it to build the
                // ModuleResults page, and setting ModuleSession alone triggers nothing.
                ModuleSession = vue.Session;
                Module = null;
                Module = vue.SelectedItem;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tabs offered by the view, in display order; AssessmentTab defaults to Summary, the first
        /// entry.
        /// </summary>
        public Views.AssessmentTab[] AssessmentTabs { get; } =
        { Views.AssessmentTab.Summary, Views.AssessmentTab.Distributions, Views.AssessmentTab.Percentages };

        /// <summary>
        /// Re-runs the current page's Actualize, skipped when Page is null, then rebuilds
        /// Assessment from the current mode.
        /// </summary>
        public void Refresh()
        {
            Page?.Actualize();
            _setAssessment();
        }

        /// <summary>
        /// Chooses the result source by flag priority: full year, then session, then module, each
        /// built with default ResultOptions. With no flag set, Assessment keeps its previous value
        /// rather than being cleared.
        /// </summary>
        private void _setAssessment()
        {
            IResult result = null;
            if (IsFullYear) result = new InstanceResult(Instance, default(ResultOptions));
            else if (IsSession) result = new SessionResult(Session, default(ResultOptions));
            else if (IsModule) result = new ModuleResult(ModuleSession, Module, default(ResultOptions));

            if (result != null)
            {
                Assessment = new AssessmentViewData(result);
                FemaleCount = result.Students.Count(x => x.Sex == Sex.F);
                MaleCount = result.Students.Count() - FemaleCount;
            }
        }

        /// <summary>
        /// Same pattern as _selectModule: only a selected item changes Session, and the Session
        /// callback does the rest.
        /// </summary>
        private bool _selectSession(object obj)
        {
            var vue = new Exams.Views.SessionSelector(Instance, multiselect: false);
            vue.ShowDialog();
            if (vue.SelectedItem != null)
            {
                // Cleared first, so that picking the same session again builds its page again
                Session = null;
                Session = vue.SelectedItem;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Last rule returned by the filter dialog; it is fed back into the dialog as its starting
        /// rule.
        /// </summary>
        public static readonly DependencyProperty FilterRuleProperty =
            DependencyProperty.Register("FilterRule", typeof(AnalysisRule), typeof(ResultsSheetViewModel),
                                        new PropertyMetadata(default(AnalysisRule)));
        public AnalysisRule FilterRule { get { return (AnalysisRule)GetValue(FilterRuleProperty); } set { SetValue(FilterRuleProperty, value); } }

        public static readonly DependencyProperty PageProperty =
            DependencyProperty.Register("Page", typeof(ResultBase), typeof(ResultsSheetViewModel),
                                        new PropertyMetadata(null, _pageChanged));
        public ResultBase Page { get { return (ResultBase)GetValue(PageProperty); } set { SetValue(PageProperty, value); } }
        /// <summary>
        /// Fires only when Page actually changes.
        /// </summary>
        private static void _pageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Settings of the page being replaced are saved before the new one takes over, so each
            // mode switch stores the old page's preferences.
            if (e.OldValue is ResultBase page)
                PreferenceFactory.Save(page);

            // The mode flags are read by _setAssessment here, which is why the callbacks below set
            // IsSession, IsModule or IsFullYear before assigning Page. Setting Page to null skips
            // the rebuild.
            if (e.NewValue != null)
                (d as ResultsSheetViewModel)._setAssessment();
        }

        public static readonly DependencyProperty AssessmentTabProperty =
            DependencyProperty.Register("AssessmentTab", typeof(Views.AssessmentTab), typeof(ResultsSheetViewModel),
                                        new PropertyMetadata(Views.AssessmentTab.Summary));
        public Views.AssessmentTab AssessmentTab { get { return (Views.AssessmentTab)GetValue(AssessmentTabProperty); } set { SetValue(AssessmentTabProperty, value); } }

        public static readonly DependencyProperty InstanceProperty =
            DependencyProperty.Register("Instance", typeof(InstanceBase), typeof(ResultsSheetViewModel),
                                        new PropertyMetadata(default(InstanceBase)));
        /// <summary>
        /// The loaded year; it is handed to the filter, module and session dialogs and to
        /// InstanceResult.
        /// </summary>
        public InstanceBase Instance
        {
            get { return (InstanceBase)GetValue(InstanceProperty); }
            set { SetValue(InstanceProperty, value); }
        }

        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(SessionBase), typeof(ResultsSheetViewModel),
                                        new PropertyMetadata(null, _sessionChanged));
        public SessionBase Session
        {
            get { return (SessionBase)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }
        /// <summary>
        /// A non-null session switches to session mode: clearing IsFullYear runs its callback with
        /// false, which only updates IsEmpty, then IsSession is set and a SessionResults page is
        /// created, whose Page callback builds a SessionResult assessment. A null session leaves
        /// the flags and page as they were and only recomputes IsEmpty.
        /// </summary>
        private static void _sessionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var resultsSheet = d as ResultsSheetViewModel;
            if (e.NewValue != null)
            {
                resultsSheet.IsModule = false;
                resultsSheet.IsFullYear = false;
                resultsSheet.IsSession = true;
                resultsSheet.Page = new SessionResults(resultsSheet.Session);
            }
            resultsSheet._itemChanged();
        }


        public static readonly DependencyProperty ModuleProperty =
            DependencyProperty.Register("Module", typeof(ModuleBase), typeof(ResultsSheetViewModel),
                                        new PropertyMetadata(null, _moduleChanged));
        public ModuleBase Module { get { return (ModuleBase)GetValue(ModuleProperty); } set { SetValue(ModuleProperty, value); } }

        /// <summary>
        /// Same sequence for modules. The page takes Module cast with as to ModuleA1, so a module
        /// of another type leaves the page's Module null, and it takes ModuleSession, which must
        /// already hold the module's session.
        /// </summary>
        private static void _moduleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var resultsSheet = d as ResultsSheetViewModel;
            if (e.NewValue is ModuleBase module)
            {
                resultsSheet.IsFullYear = resultsSheet.IsSession = false;
                resultsSheet.IsModule = true;
                resultsSheet.Page = new ModuleResults()
                {
                    Module = resultsSheet.Module as ModuleA1,
                    Session = resultsSheet.ModuleSession
                };
            }
            resultsSheet._itemChanged();
        }

        /// <summary>
        /// Session chosen in the module dialog, kept apart from Session so picking a module never
        /// triggers session mode.
        /// </summary>
        public static readonly DependencyProperty ModuleSessionProperty =
            DependencyProperty.Register("ModuleSession", typeof(SessionBase), typeof(ResultsSheetViewModel),
                                        new PropertyMetadata(default(SessionBase)));
        public SessionBase ModuleSession
        {
            get { return (SessionBase)GetValue(ModuleSessionProperty); }
            set { SetValue(ModuleSessionProperty, value); }
        }

        /// <summary>
        /// IsSession and IsModule have no callbacks; here they are switched only by the Session,
        /// Module and IsFullYear callbacks, which then call _itemChanged.
        /// </summary>
        public static readonly DependencyProperty IsSessionProperty =
            DependencyProperty.Register("IsSession", typeof(bool), typeof(ResultsSheetViewModel),
                                        new PropertyMetadata(false));
        public bool IsSession { get { return (bool)GetValue(IsSessionProperty); } set { SetValue(IsSessionProperty, value); } }

        public static readonly DependencyProperty IsModuleProperty =
            DependencyProperty.Register("IsModule", typeof(bool), typeof(ResultsSheetViewModel),
                                        new PropertyMetadata(false));
        public bool IsModule { get { return (bool)GetValue(IsModuleProperty); } set { SetValue(IsModuleProperty, value); } }

        public static readonly DependencyProperty IsFullYearProperty =
            DependencyProperty.Register("IsFullYear", typeof(bool), typeof(ResultsSheetViewModel),
                                        new PropertyMetadata(false, _isFullYearChanged));
        public bool IsFullYear
        {
            get { return (bool)GetValue(IsFullYearProperty); }
            set { SetValue(IsFullYearProperty, value); }
        }
        /// <summary>
        /// Setting true clears the other two flags and creates a FullYearResult page; setting
        /// false, as the session and module callbacks do, only refreshes IsEmpty.
        /// </summary>
        private static void _isFullYearChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var resultsSheet = d as ResultsSheetViewModel;
            if ((bool)e.NewValue)
            {
                resultsSheet.IsModule = resultsSheet.IsSession = false;
                resultsSheet.Page = new FullYearResult();
            }
            resultsSheet._itemChanged();
        }

        /// <summary>
        /// IsEmpty is true exactly when no mode flag is set; its default of true matches the three
        /// flags' default of false at start.
        /// </summary>
        private void _itemChanged()
        {
            IsEmpty = !(IsSession | IsFullYear | IsModule);
        }

        public static readonly DependencyProperty IsEmptyProperty =
            DependencyProperty.Register("IsEmpty", typeof(bool), typeof(ResultsSheetViewModel),
                                        new PropertyMetadata(true));
        public bool IsEmpty
        {
            get { return (bool)GetValue(IsEmptyProperty); }
            set { SetValue(IsEmptyProperty, value); }
        }

        public static readonly DependencyProperty MaleCountProperty =
            DependencyProperty.Register("MaleCount", typeof(int), typeof(ResultsSheetViewModel),
                                        new PropertyMetadata(0));
        public int MaleCount
        {
            get { return (int)GetValue(MaleCountProperty); }
            set { SetValue(MaleCountProperty, value); }
        }


        public static readonly DependencyProperty FemaleCountProperty =
            DependencyProperty.Register("FemaleCount", typeof(int), typeof(ResultsSheetViewModel),
                                        new PropertyMetadata(0));
        public int FemaleCount
        {
            get { return (int)GetValue(FemaleCountProperty); }
            set { SetValue(FemaleCountProperty, value); }
        }

        public static readonly DependencyProperty SelectSessionCommandProperty =
            DependencyProperty.Register("SelectSessionCommand", typeof(ICommand), typeof(ResultsSheetViewModel),
                                        new PropertyMetadata(null));
        public ICommand SelectSessionCommand
        {
            get { return (ICommand)GetValue(SelectSessionCommandProperty); }
            set { SetValue(SelectSessionCommandProperty, value); }
        }


        public static readonly DependencyProperty SelectModuleCommandProperty =
            DependencyProperty.Register("SelectModuleCommand", typeof(ICommand), typeof(ResultsSheetViewModel),
                                        new PropertyMetadata(null));
        public ICommand SelectModuleCommand
        {
            get { return (ICommand)GetValue(SelectModuleCommandProperty); }
            set { SetValue(SelectModuleCommandProperty, value); }
        }


        public static readonly DependencyProperty SelectFullYearCommandProperty =
            DependencyProperty.Register("SelectFullYearCommand", typeof(ICommand), typeof(ResultsSheetViewModel),
                                        new PropertyMetadata(null));
        public ICommand SelectFullYearCommand
        {
            get { return (ICommand)GetValue(SelectFullYearCommandProperty); }
            set { SetValue(SelectFullYearCommandProperty, value); }
        }

        public static readonly DependencyProperty FilterCommandProperty =
            DependencyProperty.Register("FilterCommand", typeof(ICommand), typeof(ResultsSheetViewModel),
                                        new PropertyMetadata(null));
        public ICommand FilterCommand
        {
            get { return (ICommand)GetValue(FilterCommandProperty); }
            set { SetValue(FilterCommandProperty, value); }
        }

        public static readonly DependencyProperty UndoFilterCommandProperty =
            DependencyProperty.Register("UndoFilterCommand", typeof(ICommand), typeof(ResultsSheetViewModel),
                                        new PropertyMetadata(null));
        public ICommand UndoFilterCommand
        {
            get { return (ICommand)GetValue(UndoFilterCommandProperty); }
            set { SetValue(UndoFilterCommandProperty, value); }
        }

        public static readonly DependencyProperty ExportCommandProperty =
            DependencyProperty.Register("ExportCommand", typeof(ICommand), typeof(ResultsSheetViewModel),
                                        new PropertyMetadata(null));
        public ICommand ExportCommand
        {
            get { return (ICommand)GetValue(ExportCommandProperty); }
            set { SetValue(ExportCommandProperty, value); }
        }

        /// <summary>
        /// Assessment data for the current mode, replaced as a whole by _setAssessment, so bindings
        /// see a new object rather than changes to the old one.
        /// </summary>
        public static readonly DependencyProperty AssessmentProperty =
            DependencyProperty.Register("Assessment", typeof(AssessmentViewData), typeof(ResultsSheetViewModel),
                                        new PropertyMetadata(default(AssessmentViewData)));
        public AssessmentViewData Assessment
        {
            get { return (AssessmentViewData)GetValue(AssessmentProperty); }
            set { SetValue(AssessmentProperty, value); }
        }
    }
}
