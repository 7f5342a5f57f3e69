namespace Exams
{
    /// <summary>
    /// Represents the different kind of operations supporting commands could be in
    /// </summary>
    public enum CommandDirection
    {
        /// <summary>
        /// Identifies that the command is executed
        /// </summary>
        Execute,

        /// <summary>
        /// Identifies that the command is redone
        /// </summary>
        Redo,

        /// <summary>
        /// Identifies that the command is undone
        /// </summary>
        Undo
    }
}
