namespace Exams.Data
{
    public abstract partial class ExamBase
    {
        /// <summary>
        /// Tells whether the exam holds an entry for the student in the module: both belong to its session.
        /// </summary>
        public bool Contains(Student student, ModuleBase module)
        {
            return Session.Students.Contains(student) && Session.Modules.Contains(module);
        }

        /// <summary>
        /// An exam has no password of its own: it follows its session.
        /// </summary>
        Protection? IProtectable.GetProtection() => null;
    }
}
