using Exams.Data;

namespace Exams.Commands
{
    /// <summary>
    /// Represents a command that can be used to include a student in a session
    /// </summary>
    class IncludeStudentCommand : IHistoryCommand
    {
        /// <summary>
        /// Gets the session concearned by this command
        /// </summary>
        SessionA1 _session;

        /// <summary>
        /// Gets the student that has been included in the study by the execution
        /// of this command
        /// </summary>
        Student _student;

        /// <summary>
        /// Identifies whether the command should be taken into account or simply trown away
        /// </summary>
        public bool ClearsHistory => false;

        /// <summary>
        /// Creates a new include student command
        /// </summary>
        public IncludeStudentCommand(SessionA1 session, Student student)
        {
            _session = session;
            _student = student;
        }

        public void Callback()
        {
        }

        /// <summary>
        /// Executes the command
        /// </summary>
        public void Execute() => _session.Include(_student);

        /// <summary>
        /// Executes the command again
        /// </summary>
        public void Redo() => _session.Include(_student);

        /// <summary>
        /// Undoes the action performed by this command
        /// </summary>
        public void Undo() => _session.Exclude(_student);
    }
}
