namespace Exams
{
    /// <summary>
    /// Represents the state flags of a column on a sheet
    /// </summary>
    public enum ColumnFlags
    {
        /// <summary>
        /// Identifies a column without any flags
        /// </summary>
        None = 0,

        /// <summary>
        /// Identifies a hidden column
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// Identifies a sorted column
        /// </summary>
        Sorted = 4,

        /// <summary>
        /// Identifies a grouped column
        /// </summary>
        Grouped = 2
    }
}
