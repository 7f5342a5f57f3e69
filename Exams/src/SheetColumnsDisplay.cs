namespace Exams
{
    /// <summary>
    /// Represents the possible value of the columns displays in sheets
    /// </summary>
    public enum SheetColumnsDisplay
    {
        /// <summary>
        /// Indentifies an invalid display value. 
        /// </summary>
        None = 0x0,

        /// <summary>
        /// Identifies a value indicating that only the modules in the session are displayed
        /// </summary>
        Active = 0x1,

        /// <summary>
        /// Identifies a value indicating that only the modules of the current instance are displayed
        /// </summary>
        Modules = 0x2,

        /// <summary>
        /// Identifiers a value indicating that only the results columns are displayed
        /// </summary>
        Results = 0x3,

        /// <summary>
        /// Identifies a value indicating that all the columns of the sheet should be displayed
        /// </summary>
        All = 0x4
    }
}
