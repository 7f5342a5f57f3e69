namespace Exams.Commands
{
    /// <summary>
    /// Represents the interface to be implemented
    /// </summary>
    public interface IHistoryCommand
    {
        /// <summary>
        /// Gets a value indicating whether the command this command should be removed
        /// from further redoing and undoing
        /// </summary>
        bool ClearsHistory { get; }

        void Undo();

        void Execute();

        void Callback();

        void Redo();
    }
}
