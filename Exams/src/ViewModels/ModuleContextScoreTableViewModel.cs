/*
 * Shows the entries of every student of an exam's session in one module as bindable rows. Setting
 * Exam moves the event subscriptions to the exam's session and keeps Module within the session's
 * modules; setting Module rebuilds the rows. Students and modules added to or removed from the
 * session rebuild them too.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Exams.Data;

namespace Exams.ViewModels
{
    public class ModuleContextScoreTableViewModel : DependencyObject
    {
        public static readonly DependencyProperty ExamProperty =
            DependencyProperty.Register("Exam", typeof(ExamBase), typeof(ModuleContextScoreTableViewModel), new PropertyMetadata(null, _examChanged));

        public static readonly DependencyProperty ModuleProperty =
            DependencyProperty.Register("Module", typeof(ModuleBase), typeof(ModuleContextScoreTableViewModel), new PropertyMetadata(null, _moduleChanged));

        public ExamBase Exam
        {
            get { return (ExamBase)GetValue(ExamProperty); }
            set { SetValue(ExamProperty, value); }
        }

        public ModuleBase Module
        {
            get { return (ModuleBase)GetValue(ModuleProperty); }
            set { SetValue(ModuleProperty, value); }
        }

        public ObservableCollection<ModuleContextScoreTableItem> Collection { get; } = new ObservableCollection<ModuleContextScoreTableItem>();

        private static void _examChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var model = d as ModuleContextScoreTableViewModel;
            if (e.OldValue is ExamBase old)
            {
                old.Session.StudentsCollectionModified -= model._collectionModified;
                old.Session.ModulesCollectionModified -= model._collectionModified;
            }
            if (e.NewValue is ExamBase exam)
            {
                exam.Session.StudentsCollectionModified += model._collectionModified;
                exam.Session.ModulesCollectionModified += model._collectionModified;
            }
            model._collectionModified(null, null);
        }

        private static void _moduleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ModuleContextScoreTableViewModel)._fill();
        }

        /// <summary>
        /// A module outside the session (a removed one, or one of another session) is replaced by
        /// the session's first module, which refills the rows; otherwise the rows are refilled here.
        /// </summary>
        private void _collectionModified(object sender, ModificationEventArgs e)
        {
            var modules = Exam?.Session.Modules;
            if (modules != null && !modules.Contains(Module) && modules.Any())
                Module = modules[0];
            else
                _fill();
        }

        /// <summary>
        /// One row per student of the session, with the student's entry in Module; only an ExamA has
        /// entries, so any other exam, or no module, leaves the table empty.
        /// </summary>
        private void _fill()
        {
            Collection.Clear();
            if (!(Exam is ExamA exam) || Module == null) return;
            foreach (var student in exam.Session.Students)
                Collection.Add(new ModuleContextScoreTableItem { Student = student, Entry = exam.GetEntry(student, Module) });
        }

        /// <summary>
        /// Detaches from the session and empties the table.
        /// </summary>
        public void Dispose()
        {
            Exam = null;
        }
    }
}
