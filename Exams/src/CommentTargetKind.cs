namespace Exams
{
    /// <summary>
    /// Represents the different kinds of entities on which personalized comments can be
    /// added in the application
    /// </summary>
    public enum CommentTargetKind
    {
        /// <summary>
        /// Identifies an invalid value fof this enumeration kind
        /// </summary>
        None = 0x0,

        /// <summary>
        /// Identifies a cell within a scores table as the target of the cell
        /// </summary>
        Cell = 0x1,

        /// <summary>
        /// Identifies a student in the application as the target of the comment
        /// </summary>
        Student = 0x2,

        /// <summary>
        /// Identifies a module as the target for the comment. In that case
        /// assumptions will be made on the behalf of the student being targetted
        /// as well between retrieving information from the database
        /// </summary>
        Module = 0x4,

        /// <summary>
        /// Identifies a session in the document as being the target for the comment
        /// used on the template specification bit
        /// </summary>
        Session = 0x8,

        /// <summary>
        /// Identifies a student row on a results sheet to serve as the target of
        /// the comment
        /// </summary>
        StudentRow = 0x10,

        /// <summary>
        /// Identifies grade or score to be the target for a comment
        /// </summary>
        Grade = 0x20,

        /// <summary>
        /// Identifies module families as the target for a given comment
        /// </summary>
        ModuleFamily = 0x40
    }
}
