namespace Exams
{
    /// <summary>
    /// Identifies interface to be implemented by the objects that is associated with a student
    /// </summary>
    interface IStudent
    {
        /// <summary>
        /// Gets the student associated with this object
        /// </summary>
        Student Student { get; }
    }
}
