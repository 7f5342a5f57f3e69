namespace Exams
{
    /// <summary>
    /// Represents the different kinds of analysis patterns
    /// </summary>
    public enum AnalysisPattern
    {
        /// <summary>
        /// Identifies a mention analysis concearning the application
        /// of a ratng template to the instance
        /// </summary>
        Mention = 0x1,

        /// <summary>
        /// Identifies a range analysis concearning the computing of an entity based on
        /// the distribution of its range in the instance
        /// </summary>
        Range = 0x2,

        /// <summary>
        /// Indentifies a fail analysis concearning the computing of an entity based on the number
        /// of success or failure a student of module has if the concearned entity is a session
        /// </summary>
        Fail = 0x3,

        /// <summary>
        /// Identifies a success analysis concearning the computing of an entity based on the number
        /// of success or failure a student or module has if the concearned entity is a session
        /// </summary>
        Succes = 0x4,

        /// <summary>
        /// Identifies a value that given or computed analysis is not based on arccording to any
        /// of the criterias mentioned here
        /// </summary>
        None = 0x5,

        /// <summary>
        /// Same as <see cref="Succes"/>
        /// </summary>
        SuccessFlag = Succes,

        /// <summary>
        /// Same as <see cref="Fail"/>
        /// </summary>
        FailureFlag = Fail,
    }
}
