using Exams.Data;

namespace Exams.Commands
{
    /// <summary>
    /// Represents a command that can be used to lock or unlock a session
    /// </summary>
    class LockSessionCommand : IHistoryCommand
    {
        /// <summary>
        /// Gets the session concearned by this command
        /// </summary>
        SessionA1 _session;

        /// <summary>
        /// Identifies whether the command should be taken into account or simply trown away
        /// </summary>
        public bool ClearsHistory => false;

        /// <summary>
        /// Create a new lock session command for the session passed as parameter
        /// </summary>
        /// <param name="session"></param>
        public LockSessionCommand(SessionA1 session)
        {
            _session = session;
        }

        /// <summary>
        /// Executes the command
        /// </summary>
        public void Execute()
        {
            if (_session.IsLocked)
                Misc.Unlock(_session);
            else
                Misc.Lock(_session);
        }

        /// <summary>
        /// Executes the command again
        /// </summary>
        public void Redo()
        {
            if (_session.IsLocked)
                Misc.Unlock(_session);
            else
                Misc.Lock(_session);
        }

        /// <summary>
        /// Undoes the action performed by this command
        /// </summary>
        public void Undo()
        {
            if (_session.IsLocked)
                Misc.Unlock(_session);
            else
                Misc.Lock(_session);
        }

        public void Callback()
        {
        }
    }
}
