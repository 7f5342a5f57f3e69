namespace Exams
{
    /// <summary>
    /// Represents the kinds of entities an operation can target
    /// </summary>
    public enum TargetEntity
    {
        /// <summary>
        /// Identifies no target
        /// </summary>
        None = 0,

        /// <summary>
        /// Identifies a session as the target
        /// </summary>
        Session = 1,

        /// <summary>
        /// Identifies a module as the target
        /// </summary>
        Module = 2,

        /// <summary>
        /// Identifies an instance as the target
        /// </summary>
        Instance = 4
    }
}
