/*
 * Drives an assessment sheet that shows results for one scope at a time: the whole instance, a
 * chosen session, or a module within a session, each optionally narrowed by sex. The selection
 * commands write the Module, ModuleSession or Session dependency properties, and their change
 * callbacks keep the three scopes mutually exclusive. apply reads whichever scope is active,
 * filters its students and replaces Data with a new AssessmentViewData. IsInstance starts true, so
 * the apply in the constructor shows the whole cohort.
 */
using Exams.Commands;
using Exams.Data;
using LiveCharts;
using Exams.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Exams.ViewModels
{
    public class AssessmentSheetViewModel : DependencyObject
    {
        public static readonly DependencyProperty SexProperty = DependencyProperty.Register("Sex",
            typeof(Data.Sex), typeof(AssessmentSheetViewModel), new PropertyMetadata(Exams.Data.Sex.Combined, _sexChanged));

        public static readonly DependencyProperty ModuleProperty = DependencyProperty.Register("Module",
            typeof(Data.ModuleBase), typeof(AssessmentSheetViewModel), new PropertyMetadata(null, _moduleChanged));
        /// <summary>
        /// ModuleSession has no change callback, so setting it alone never recomputes Data.
        /// </summary>
        public static readonly DependencyProperty ModuleSessionProperty = DependencyProperty.Register("ModuleSession",
            typeof(Data.SessionBase), typeof(AssessmentSheetViewModel), new PropertyMetadata(null));
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session",
               typeof(Data.SessionBase), typeof(AssessmentSheetViewModel), new PropertyMetadata(null, _sessionChanged));
        public static readonly DependencyProperty IsInstanceProperty = DependencyProperty.Register("IsInstance",
            typeof(Boolean), typeof(AssessmentSheetViewModel), new PropertyMetadata(true, _isInstanceChanged));

        public static readonly DependencyProperty DataProperty = DependencyProperty.Register("Data",
            typeof(AssessmentViewData), typeof(AssessmentSheetViewModel));

        public SeriesCollection SeriesCollection { get; set; } = new SeriesCollection();

        public List<Data.Sex> Sexes { get; }
            = new List<Data.Sex>
            {
            Exams.Data.Sex.Combined, Exams.Data.Sex.Male, Exams.Data.Sex.Female
            };

        public AssessmentSheetViewModel()
        {
            // Instance must be assigned before apply runs, because apply reads Instance.Students
            // straight away.
            Instance = Document.Current.Instance;
            _setCommands();
            apply();
        }

        private void _setCommands()
        {
            RefreshCommand = new BasicCommand(x => apply(), null);
            SelectModuleCommand = new BasicCommand(_selectModule, null);
            SelectSessionCommand = new BasicCommand(_selectSession, null);
            SelectInstanceCommand = new BasicCommand(_selectInstance, null);
        }

        /// <summary>
        /// Recomputes even if IsInstance was already true, because the IsInstance callback only
        /// clears Module and Session and never calls apply.
        /// </summary>
        private void _selectInstance(object obj)
        {
            IsInstance = true;
            apply();
        }

        public ICommand SelectInstanceCommand { get; set; }
        public ICommand SelectModuleCommand { get; set; }
        public ICommand SelectSessionCommand { get; set; }
        public InstanceBase Instance { get; set; }

        public String[] SeriesLabels { get; set; }
        public ICommand RefreshCommand { get; set; }

        public Data.Sex Sex { get => (Data.Sex)GetValue(SexProperty); set => SetValue(SexProperty, value); }
        private static void _sexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as AssessmentSheetViewModel).apply();
        }

        public ModuleBase Module { get => (ModuleBase)GetValue(ModuleProperty); set => SetValue(ModuleProperty, value); }
        private static void _moduleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sheet = d as AssessmentSheetViewModel;

            // Only a non-null module switches scope, so clearing Module from the other callbacks
            // does nothing and the callbacks do not trigger one another. There is no apply here
            // because module results need ModuleSession, which _selectModule assigns afterwards.
            if (e.NewValue != null)
            {
                sheet.Session = null;
                sheet.IsInstance = false;
            }
        }

        public SessionBase ModuleSession { get => (SessionBase)GetValue(ModuleSessionProperty); set => SetValue(ModuleSessionProperty, value); }
        public SessionBase Session { get => (SessionBase)GetValue(SessionProperty); set => SetValue(SessionProperty, value); }

        private static void _sessionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sheet = d as AssessmentSheetViewModel;
            // A session is a complete scope on its own, so Data is recomputed here, and
            // _selectSession relies on this.
            if (e.NewValue != null)
            {
                sheet.Module = null;
                sheet.IsInstance = false;
                sheet.apply();
            }
        }

        public Boolean IsInstance { get => (Boolean)GetValue(IsInstanceProperty); set => SetValue(IsInstanceProperty, value); }
        private static void _isInstanceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sheet = d as AssessmentSheetViewModel;
            // Entering the instance scope clears the other selections but leaves the recompute to
            // the caller.
            if ((Boolean)e.NewValue)
            {
                sheet.Module = null;
                sheet.Session = null;
            }
        }
        private void _selectModule(object obj)
        {
            var dialog = new ModuleSelectorDialog(Instance, true, false);
            dialog.ShowDialog();
            // A cancelled dialog leaves every selection unchanged. Setting Module first switches
            // the scope, ModuleSession is filled in next, and only then does apply read it.
            if (dialog.SelectedItem != null)
            {
                Module = dialog.SelectedItem;
                ModuleSession = dialog.Session;
                apply();
            }
        }

        private void _selectSession(object obj)
        {
            var dialog = new SessionSelector(Instance, false);
            dialog.ShowDialog();
            if (dialog.SelectedItem != null)
            {
                Session = dialog.SelectedItem;
            }
        }

        private void apply()
        {
            // With no students nothing is computed, and the previous Data stays, which is null on
            // first load.
            if (!Instance.Students.Any())
                return;

            IEnumerable<Student> students;
            // Scopes are checked in the order instance, session, module. If none is active, Data
            // is left as it was.
            if (IsInstance)
            {
                students = Instance.Students;
                // Combined skips filtering. Otherwise a student is kept when its Sex shares at
                // least one flag bit with the selected Sex.
                if (Sex != Exams.Data.Sex.Combined)
                    students = students.Where(x => (x.Sex & Sex) != 0).ToList();

                var data = new InstanceResult(Instance, students);
                Data = new AssessmentViewData(data);
            }
            else if (Session != null)
            {
                students = Session.Students;
                if (Sex != Exams.Data.Sex.Combined)
                    students = students.Where(x => (x.Sex & Sex) != 0).ToList();

                var data = new SessionResult(Session, students);
                Data = new AssessmentViewData(data);
            }
            else if (Module != null)
            {
                // The module scope takes its students from ModuleSession, not from the module, so
                // this branch needs ModuleSession set alongside Module.
                students = ModuleSession.Students;
                if (Sex != Exams.Data.Sex.Combined)
                    students = students.Where(x => (x.Sex & Sex) != 0).ToList();

                var data = new ModuleResult(ModuleSession, Module, students);
                Data = new AssessmentViewData(data);
            }
        }

        public AssessmentViewData Data { get => (AssessmentViewData)GetValue(DataProperty); set => SetValue(DataProperty, value); }
    }
}
