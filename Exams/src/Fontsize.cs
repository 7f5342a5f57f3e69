namespace Exams
{
    /// <summary>
    /// Represents the different values supported by the serialized font sizes that the application allows the user
    /// to define for visual components
    /// </summary>
    public enum Fontsize
    {
        /// <summary>
        /// Identifies a small font
        /// </summary>
        Small = 0,

        /// <summary>
        /// Identifies a normal size
        /// </summary>
        Normal = 1,

        /// <summary>
        /// Identifies a large font
        /// </summary>
        Large = 2
    }
}
