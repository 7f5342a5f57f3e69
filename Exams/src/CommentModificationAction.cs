namespace Exams
{
    /// <summary>
    /// Represents what happened to a comment of the document
    /// </summary>
    public enum CommentModificationAction
    {
        /// <summary>
        /// Identifies a comment added to the document
        /// </summary>
        Add,

        /// <summary>
        /// Identifies a comment removed from the document
        /// </summary>
        Remove
    }
}
