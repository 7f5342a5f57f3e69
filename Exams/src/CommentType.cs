namespace Exams
{
    /// <summary>
    /// Represents the kinds of comments of the document
    /// </summary>
    public enum CommentType
    {
        /// <summary>
        /// Identifies a plain comment
        /// </summary>
        Comment
    }
}
