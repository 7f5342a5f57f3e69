/*
 * Shows one student's entry for every module of an exam session as a bindable table of
 * module/entry rows. Setting Exam pushes its session into Session and rebuilds the rows. A Session
 * change moves the event subscriptions to the new session and picks a student. A Student change
 * either refreshes each row's entry in place or rebuilds the rows. Module and student add/remove
 * events from the session keep the rows and the selected student in step, and entries come from
 * FetchEntry, which only an ExamA exam can answer, so any other exam gives rows with a null entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Exams.Data;

namespace Exams.ViewModels
{
    public class StudentContextScoreTableViewModel : DependencyObject
    {
        /// <summary>
        /// Collection starts as an empty list so the change handlers can read it and add to it
        /// before any session is set.
        /// </summary>
        public StudentContextScoreTableViewModel()
        {
            Collection = new System.Collections.ObjectModel.ObservableCollection<StudentContextScoreTableItem>();
        }

        public Student Student
        {
            get { return (Student)GetValue(StudentProperty); }
            set { SetValue(StudentProperty, value); }
        }

        /// <summary>
        /// Session is cleared first so its change callback unsubscribes from the old session's
        /// events; clearing Student afterwards hits the null guard in _student_changed and does
        /// nothing more.
        /// </summary>
        internal void Dispose()
        {
            Session = null;
            Student = null;
            Collection = null;
        }

        public static readonly DependencyProperty StudentProperty =
            DependencyProperty.Register("Student", typeof(Student), typeof(StudentContextScoreTableViewModel), new PropertyMetadata(null, _studentChanged));


        private static void _studentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as StudentContextScoreTableViewModel)._student_changed();
        }

        /// <summary>
        /// When the table already has one row per module, only the entries are swapped, so the row
        /// objects bound in the view are kept; an empty table or a count mismatch falls back to a
        /// full rebuild.
        /// </summary>
        private void _student_changed()
        {
            if (Student == null) return;
            if (Collection.Any() && Collection.Count == Session.Modules.Count)
            {
                foreach (var item in Collection)
                {
                    item.Entry = FetchEntry(Student, item.Module);
                }
            }
            else
            {
                _fill_collection();
            }
        }

        public SessionBase Session
        {
            get { return (SessionBase)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(SessionBase), typeof(StudentContextScoreTableViewModel), new PropertyMetadata(null, _sessionChanged));

        private static void _sessionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var session = e.NewValue as SessionBase;
            var old = e.OldValue as SessionBase;
            var self = (d as StudentContextScoreTableViewModel);
            // Handlers are detached from the old session so a replaced session no longer drives
            // this table.
            if (old != null)
            {
                old.StudentsCollectionModified -= self.Session_StudentsCollectionModified;
                old.ModulesCollectionModified -= self.Session_ModulesCollectionModified;
            }
            if (session != null)
            {
                session.StudentsCollectionModified += self.Session_StudentsCollectionModified;
                session.ModulesCollectionModified += self.Session_ModulesCollectionModified;
                self._check();
                // A student from another session, or no student, is replaced by the session's
                // first student, which fires _student_changed and fills the rows; with no students
                // the current value stays.
                if (self.Student == null || !session.Includes(self.Student))
                {
                    if (session.Students.Any())
                        self.Student = session.Students[0];
                }
            }
        }

        private void Session_ModulesCollectionModified(object sender, ModificationEventArgs e)
        {
            _check();
            switch (e.Action)
            {
                // The new row is added with no entry, then _fill_collection rebuilds every row
                // when both session and student are set; with no student it keeps the row and just
                // blanks every entry.
                case ModificationAction.Added:
                    var item = new StudentContextScoreTableItem(e.Parameter as ModuleBase, null);
                    Collection.Add(item);
                    _fill_collection();
                    break;
                case ModificationAction.Removed:
                    // Rows are matched by module reference; if none matches, Remove gets null and
                    // the table is left as it is.
                    Collection.Remove(Collection.FirstOrDefault(x => x.Module == (e.Parameter as ModuleBase)));
                    break;
            }
        }

        private void Session_StudentsCollectionModified(object sender, ModificationEventArgs e)
        {
            _check();
            if (e.Action == ModificationAction.Added)
            {
                // An added student is selected only when none is; otherwise the current selection
                // stays.
                if (Student == null)
                {
                    Student = e.Parameter as Student;
                    return;
                }
            }
            else if (e.Action == ModificationAction.Removed)
            {
                // Removing the selected student moves the selection to the first remaining one; if
                // the session has no students left, Student keeps its old value.
                if (Student == null || Student == (e.Parameter as Student))
                {
                    if (Session.Students.Any())
                        Student = Session.Students[0];
                }
            }
        }

        public ExamBase Exam
        {
            get { return (ExamBase)GetValue(ExamProperty); }
            set { SetValue(ExamProperty, value); }
        }

        public static readonly DependencyProperty ExamProperty =
            DependencyProperty.Register("Exam", typeof(ExamBase), typeof(StudentContextScoreTableViewModel), new PropertyMetadata(null, _examChanged));

        /// <summary>
        /// The exam owns the session, so Session is set first, which handles subscriptions and
        /// student choice, and the rows are then rebuilt for the pair.
        /// </summary>
        private static void _examChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as StudentContextScoreTableViewModel).Session = (d as StudentContextScoreTableViewModel).Exam?.Session;
            (d as StudentContextScoreTableViewModel)._fill_collection();
        }

        /// <summary>
        /// IsEmpty is refreshed first. Without both a session and a student the rows are kept but
        /// their entries are cleared; otherwise the rows are rebuilt from scratch, one per module.
        /// </summary>
        private void _fill_collection()
        {
            IsEmpty = Session == null || !Session.Students.Any();
            if (Session == null || Student == null)
            {
                foreach (var item in Collection)
                {
                    item.Entry = null;
                }
                return;
            }
            Collection.Clear();
            _fillSession1();
        }

        private void _fillSession1()
        {
            foreach (var item in Session.Cast<SessionA1>().Modules)
            {
                Collection.Add(new StudentContextScoreTableItem(item, FetchEntry(Student, item)));
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<StudentContextScoreTableItem> Collection
        {
            get { return (System.Collections.ObjectModel.ObservableCollection<StudentContextScoreTableItem>)GetValue(CollectionProperty); }
            set { SetValue(CollectionProperty, value); }
        }



        public static readonly DependencyProperty CollectionProperty =
            DependencyProperty.Register("Collection", typeof(System.Collections.ObjectModel.ObservableCollection<StudentContextScoreTableItem>), typeof(StudentContextScoreTableViewModel), new PropertyMetadata(null));



        public bool IsEmpty
        {
            get { return (bool)GetValue(IsEmptyProperty); }
            set { SetValue(IsEmptyProperty, value); }
        }

        public static readonly DependencyProperty IsEmptyProperty =
            DependencyProperty.Register("IsEmpty", typeof(bool), typeof(StudentContextScoreTableViewModel), new PropertyMetadata(true));


        /// <summary>
        /// Recomputes the two flags the view binds to from the session's current lists; it reads
        /// Session directly, so it runs only where a session is set.
        /// </summary>
        private void _check()
        {
            HasModules = Session.Modules.Any();
            IsEmpty = !Session.Students.Any();
        }

        public bool HasModules
        {
            get { return (bool)GetValue(HasModulesProperty); }
            set { SetValue(HasModulesProperty, value); }
        }

        public static readonly DependencyProperty HasModulesProperty =
            DependencyProperty.Register("HasModules", typeof(bool), typeof(StudentContextScoreTableViewModel), new PropertyMetadata(true));

        private void _compute()
        {
            foreach (var item in Collection)
            {
                item.Entry = FetchEntry(Student, item.Module);
            }
        }

        /// <summary>
        /// Entries come only from an ExamA; any other exam type, or no exam, yields null.
        /// </summary>
        private EntryBase FetchEntry(Student student, ModuleBase module)
        {
            var exam = Exam as ExamA;
            if (exam != null)
                return exam.GetEntry(student, module);
            return null;
        }
    }

    /// <summary>
    /// One table row: a module and the selected student's entry for it, which may be null.
    /// </summary>
    public class StudentContextScoreTableItem : DependencyObject
    {
        public StudentContextScoreTableItem(ModuleBase module, EntryBase entry)
        {
            Module = module;
            Entry = entry;
        }

        public ModuleBase Module
        {
            get { return (ModuleBase)GetValue(ModuleProperty); }
            set { SetValue(ModuleProperty, value); }
        }

        public static readonly DependencyProperty ModuleProperty =
            DependencyProperty.Register("Module", typeof(ModuleBase), typeof(StudentContextScoreTableItem), new PropertyMetadata(null));



        public EntryBase Entry
        {
            get { return (EntryBase)GetValue(EntryProperty); }
            set { SetValue(EntryProperty, value); }
        }

        public static readonly DependencyProperty EntryProperty =
            DependencyProperty.Register("Entry", typeof(EntryBase), typeof(StudentContextScoreTableItem), new PropertyMetadata(null));
    }
}
