/*
 * Keeps a student-by-module grid of ModuleEntry objects for one exam and gives each student a
 * Supplement. Adding a student or module fills the new row or column from the session's current
 * modules or students. Every entry's and supplement's Modified event is subscribed, so changes are
 * relayed upward through the exam's raise methods. Removal detaches the handlers before dropping
 * the row or column, so the grid has to match the session's lists when it runs.
 */
using Exams.Data.Helpers;
using System.Diagnostics.Contracts;
using System.Linq;

namespace Exams.Data {
    public class ExamA : ExamBase {
        /// <summary>
        /// Rows are students, columns are modules; Set fills a cell and Get reads one back.
        /// </summary>
        private Table<Student, ModuleBase, EntryBase> Table = new Table<Student, ModuleBase, EntryBase>();

        public ExamA(SessionBase session, string type, string name, double weight) : base(session, type, name, weight) {
        }

        public ExamA(SessionBase session, string id, string type, string name, double weight) : base(session, id, type, name, weight) {
        }

        /// <summary>
        /// The student's row gets one entry per module the session holds at this moment.
        /// </summary>
        protected override void AddStudent(Student student) {
            Table.Add(student);

            var supplement = new Supplement(student);
            supplement.Modified += OnSupplementModified;
            SupplementsCollection.Add(student, supplement);

            foreach (var module in Session.Modules) {
                var entry = new ModuleEntry(student, module);
                Table.Set(student, module, entry);
                entry.Modified += OnEntryModified;
            }
        }

        /// <summary>
        /// The new column gets one entry per session student, mirroring AddStudent.
        /// </summary>
        protected override void AddModule(ModuleBase module) {
            Table.Add(module);

            foreach (var student in Session.Students) {
                var entry = new ModuleEntry(student, module);
                Table.Set(student, module, entry);
                entry.Modified += OnEntryModified;
            }
        }

        public EntryBase GetEntry(Student student, ModuleBase module) {
            return Table.Get(student, module);
        }

        /// <summary>
        /// An entry without a value scores 0, so a missing mark reads the same as a zero.
        /// </summary>
        public double GetScore(Student student, ModuleBase module) {
            var entry = GetEntry(student, module);

            if (!entry.Value.HasValue) return 0;

            return entry.Value.Value;
        }

        protected override void RemoveStudent(Student student) {
            // Handlers are detached first because the entries can no longer be fetched once the
            // row is gone.
            Session.Modules.ToList().ForEach(x => Table.Get(student, x).Modified -= OnEntryModified);
            Table.Remove(student);

            Supplements[student].Modified -= OnSupplementModified;
            SupplementsCollection.Remove(student);

            Table.Remove(student);
        }

        protected override void RemoveModule(ModuleBase module) {
            foreach (var student in Session.Students)
                Table.Get(student, module).Modified -= OnEntryModified;

            Table.Remove(module);
        }

        public override void Dispose() {
            // ToList takes a copy, so RemoveStudent runs on each student while the session's list
            // itself is left unchanged.
            Session.Students.ToList().ForEach(RemoveStudent);
        }

        private void OnEntryModified(object sender, ModificationEventArgs e) {
            // Setting Container makes IsRelaid true for listeners further up.
            e.Container = this;

            RaiseEntryModified(this, e);
        }

        private void OnSupplementModified(object sender, ModificationEventArgs e) {
            // The sender comes through as null if it is not a Supplement.
            RaiseSupplementModified(sender as Supplement, e.Parameter);
        }
    }
}
