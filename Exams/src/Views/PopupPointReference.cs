namespace Exams.Views
{
    /// <summary>
    /// Represents the relative location of the point to use when rendering the window blinking can be used
    /// to request the attention of the user
    /// </summary>
    public enum PopupPointReference
    {
        /// <summary>
        /// Identifies a location defined with reference to the top left corner of the window
        /// </summary>
        TopLeft,

        /// <summary>
        /// Identifies a location defined with reference to the bottom right corner of the window
        /// </summary>
        BottomRight
    }
}
