namespace Exams
{
    /// <summary>
    /// Represents the context in which a report card is generated
    /// </summary>
    public enum ReportCardContext
    {
        /// <summary>
        /// Identifies a semester report card
        /// </summary>
        Session = 1,

        /// <summary>
        /// Identifies an end of the year report card
        /// </summary>
        General = 2
    }
}
