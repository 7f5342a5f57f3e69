namespace Exams
{
    /// <summary>
    /// Represents a value specifying the kind of dividers that the sheet should defines when
    /// writing cells on the sheets
    /// </summary>
    public enum SheetLines : byte
    {
        /// <summary>
        /// Identifies that no lines should be drawn on the sheet
        /// </summary>
        None = 0x0,

        /// <summary>
        /// Identifies that only horizontal lines are to draw by the program
        /// </summary>
        Horizontal = 0x1,

        /// <summary>
        /// Identifies that only vertical lines are to draw by the program
        /// </summary>
        Vertical = 0x2,

        /// <summary>
        /// Identifies that lines of each kind should be drawn on the sheet
        /// </summary>
        All = 0x3,
    }
}
