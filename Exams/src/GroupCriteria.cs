namespace Exams
{
    /// <summary>
    /// Defines the different kinds of grouping ordered by criterias
    /// </summary>
    public enum GroupCriteria
    {
        /// <summary>
        /// Identifies a grouping of the columns of the students in the program based on
        /// their definiltiveness
        /// </summary>
        Validation = 0x0,

        /// <summary>
        /// Indentifies a grouping of the columns of the students in the program based on
        /// the mention they have obtained
        /// </summary>
        Mentions = 0x1,

        /// <summary>
        /// Identifies a grouping of the students based on their definitive mark
        /// </summary>
        Integer = 0x2
    }
}
