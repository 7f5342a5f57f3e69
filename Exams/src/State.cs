namespace Exams
{
    /// <summary>
    /// Represents the outcome state of an operation
    /// </summary>
    public enum State
    {
        /// <summary>
        /// Identifies a successful operation
        /// </summary>
        Succes = 0,

        /// <summary>
        /// Identifies an aborted operation
        /// </summary>
        Aborted = 1,

        /// <summary>
        /// Identifies a completed operation
        /// </summary>
        Completed = 2
    }
}
