namespace Exams.Views
{
    /// <summary>
    /// Represents the different kinds of tabs displayed on the left panel of the assessment
    /// </summary>
    public enum AssessmentTab
    {
        /// <summary>
        /// Identifies the table containing the assessment distributions
        /// </summary>
        Distributions,

        /// <summary>
        /// Identifies the table containing the assessment percentages
        /// </summary>
        Percentages,

        /// <summary>
        /// Identifies the table containing the assessment summary
        /// </summary>
        Summary
    }
}
