/*
 * Drives the sessions page. It binds to the current document instance, starts on that instance's
 * first session and exposes the commands that the XAML binds to. Adding, editing and deleting
 * sessions or exams go through Misc helpers. Including or excluding students and locking a session
 * are passed to History.Execute as command objects. The commands are created before
 * InitializeComponent because their properties raise no change notification, so bindings must find
 * them already set when the XAML loads.
 */
using System;
using System.Linq;
using Exams.Commands;
using Exams.Properties;
using Exams.Converters;
using System.Windows;
using Exams.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Exams.Views
{

    /// <summary>
    /// Interaction logic for ControlSessionsPage.xaml
    /// </summary>
    public partial class ControlSessionsPage : ControlPageBase
    {

        public override string PreferenceId { get; } = "Spaces/Control/Pages/Sessions";

        public ControlSessionsPage()
        {
            Instance = Document.Current.Instance;
            // FirstOrDefault leaves Session null when the instance has no sessions.
            Session = Instance.Sessions.FirstOrDefault();
            _setCommands();
            InitializeComponent();
            _setPreferences();
        }

        private void _setCommands()
        {
            AddSessionCommand = new BasicCommand(_newSession);
            EditExamCommand = new BasicCommand(_editExam);
            DeleteExamCommand = new BasicCommand(_deleteExam);
            EditSessionCommand = new BasicCommand(_editSession);
            DeleteSessionCommand = new BasicCommand(_deleteSession);
            IncludeStudentsCommand = new BasicCommand(_includeStudent);
            ExcludeStudentsCommand = new BasicCommand(_excludeStudents);
            // This lambda reads Session when it runs, not when it is created, so it acts on
            // whichever session is current at that moment.
            EditMathCommand = new BasicCommand((x) => { Misc.EditMath(Session.Math); });
            // Does nothing unless the current session is a SessionA1.
            LockCommand = new BasicCommand((x) => { if (Session is Data.SessionA1 s) History.Execute(new LockSessionCommand(s)); });
        }

        private void _excludeStudents(object obj)
        {
            // Returns silently, with no message, when the session cannot be modified.
            if (!Session.IsModifiable)
                return;

            var picker = new StudentPicker(Session, true);
            picker.ShowDialog();
            // A null selection leaves the session unchanged. Otherwise each chosen student becomes
            // its own ExcludeCommand. The session is passed through an as-cast, so a session that
            // is not a SessionA1 reaches the command as null.
            if (picker.SelectedStudents != null)
                picker.SelectedStudents.ToList().ForEach(x => History.Execute(new ExcludeCommand(Session as Data.SessionA1, x)));
        }

        private void _includeStudent(object obj)
        {
            if (!Session.IsModifiable)
                return;

            // Candidates are the instance's students that the session does not include yet. The
            // query is lazy, so Any and the picker each evaluate it against the current session.
            var available = Instance.Students.Where(x => !Session.Includes(x));
            if (available.Any())
            {
                var picker = new StudentPicker(available, true);
                picker.ShowDialog();
                if (picker.SelectedStudents != null)
                    picker.SelectedStudents.ToList().ForEach(x => History.Execute(new IncludeStudentCommand(Session as Data.SessionA1, x)));
            }
            else
            {
                // When every student is already included, a message is shown instead of an empty
                // picker.
                Exams.Forms.Show(Exams.Properties.Resources.Message_NoStudentToInclude);
            }
        }

        private void _setPreferences()
        {
            PreferenceFactory factory = PreferenceFactory.Query(this);
            _listColumn.Width = new GridLength(factory.Get("List.Width", 200D));
        }
        public override void GetPreferences(IDictionary<string, object> h)
        {
            h.Add("List.Width", _listColumn.ActualWidth);
        }

        private void _deleteSession(object obj)
        {
            // The position is read before Misc.Delete runs, and the new selection is then taken
            // from the sessions list at that same position.
            var index = Instance.Sessions.IndexOf(Session);
            Misc.Delete(Session);
            Session = LogicalSelector.GetSelection(Instance.Sessions, index);
        }

        private void _editSession(object obj)
        {
            Misc.Edit(Session);
        }

        private void _deleteExam(object obj)
        {
            // The exam arrives as the command parameter; any other parameter reaches Misc.Delete
            // as null.
            Misc.Delete(obj as Data.ExamBase);
        }

        private void _editExam(object obj)
        {
            // Only acts when the command parameter is an exam.
            if (obj is Data.ExamBase exam)
                Misc.EditExam(exam);
        }

        private void _newSession(object obj)
        {
            Misc.AddSession();
        }

        /// <summary>
        /// Instance and Session are dependency properties so that XAML bindings follow changes, for
        /// example after a deletion reselects a session.
        /// </summary>
        public static readonly DependencyProperty InstanceProperty = DependencyProperty.Register("Instance", typeof(Data.InstanceBase), typeof(ControlSessionsPage));

        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(Data.SessionBase), typeof(ControlSessionsPage));

        public ICommand AddSessionCommand { get; private set; }

        public ICommand EditExamCommand { get; private set; }

        public ICommand DeleteExamCommand { get; private set; }

        public ICommand EditSessionCommand { get; private set; }

        public ICommand DeleteSessionCommand { get; private set; }

        public ICommand IncludeStudentsCommand { get; set; }

        public ICommand ExcludeStudentsCommand { get; set; }

        public Data.InstanceBase Instance
        {
            get { return (Data.InstanceBase)this.GetValue(InstanceProperty); }
            set { this.SetValue(InstanceProperty, value); }
        }

        public Data.SessionBase Session
        {
            get { return (Data.SessionBase)this.GetValue(SessionProperty); }
            set { this.SetValue(SessionProperty, value); }
        }

        public ICommand EditMathCommand { get; set; }

        public ICommand LockCommand { get; set; }
    }

}
