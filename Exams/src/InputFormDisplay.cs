namespace Exams
{
    /// <summary>
    /// Represents the different ways an input form item can be displayed
    /// </summary>
    public enum InputFormDisplay
    {
        /// <summary>
        /// Identifies a list display
        /// </summary>
        List = 0,

        /// <summary>
        /// Identifies a horizontal selector display
        /// </summary>
        HorizontalSelect = 1,

        /// <summary>
        /// Identifies a combo box display
        /// </summary>
        ComboBox = 2
    }
}
