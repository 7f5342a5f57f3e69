namespace Exams
{
    /// <summary>
    /// Represents the different kinds of message form that the application can handle
    /// </summary>
    public enum MessageFormType
    {
        /// <summary>
        /// Identifies a form that represents an error
        /// </summary>
        Error = 0,

        Alert = 1,

        Information = 2,

        Question = 3
    }
}
