namespace Exams.Views
{
    /// <summary>
    /// Represents the kind of displays that the scores table can have
    /// </summary>
    public enum ScoresTableDisplay
    {
        /// <summary>
        /// The container of this scores table is the page of a particular student
        /// where the students is the same for all occurrences of this scores table
        /// </summary>
        StudentContext = 0x1,

        /// <summary>
        /// The container of this scores table is the page of a module that is the
        /// same for every occurrence of this scores table
        /// </summary>
        ModuleContext = 0x2,

        /// <summary>
        /// The score table is the one and only on display displaying the scores of
        /// all students in all modules
        /// </summary>
        All = 0x4
    }
}
