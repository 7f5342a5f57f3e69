using Exams.Data;
using System.Linq;
using System.Windows;

namespace Exams.Commands
{
    /// <summary>
    /// Represents a command that can be used to exclude a student from a session
    /// </summary>
    class ExcludeCommand : IHistoryCommand
    {
        /// <summary>
        /// Gets the student concearned by this command
        /// </summary>
        Student _student;

        /// <summary>
        /// Gets the session affected by this command
        /// </summary>
        SessionA1 _session;

        /// <summary>
        /// Gets the row hosting the student in the logic of the scores table
        /// </summary>
        object _row;

        /// <summary>
        /// Identifies whether the command should be taken into account or simply trown away
        /// </summary>
        public bool ClearsHistory => false;

        /// <summary>
        /// Creates a new exclude student command
        /// </summary>
        /// <param name="session"></param>
        /// <param name="student"></param>
        public ExcludeCommand(SessionA1 session, Student student)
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
        public void Execute() => _row = _session.Exclude(_student);

        /// <summary>
        /// Executes the command again
        /// </summary>
        public void Redo()
        {
            Execute();
            Callback();
        }

        /// <summary>
        /// Undoes the action performed by this command
        /// </summary>
        public void Undo() => _session.Include(_student);
    }
}
