namespace Exams
{
    /// <summary>
    /// Represents the actions a rule can apply to an input item
    /// </summary>
    [System.Flags]
    public enum InputItemRuleAction
    {
        /// <summary>
        /// Enables the input item
        /// </summary>
        Enable = 1,

        /// <summary>
        /// Disables the input item
        /// </summary>
        Disable = 2,

        /// <summary>
        /// Hides the input item
        /// </summary>
        Hide = 4,

        /// <summary>
        /// Shows the input item
        /// </summary>
        Show = 8
    }
}
