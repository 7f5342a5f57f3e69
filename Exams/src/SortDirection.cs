namespace Exams
{
    /// <summary>
    /// Represents the different kind of sorting order that applies on a scores table
    /// </summary>
    public enum SortDirection
    {
        /// <summary>
        /// Identifies an ascending order for the sort command
        /// </summary>
        Ascending = 0,

        /// <summary>
        /// Identifies a descending order for the sort command
        /// </summary>
        Descending = 1,
    }
}
