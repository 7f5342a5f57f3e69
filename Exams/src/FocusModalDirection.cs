namespace Exams
{
    /// <summary>
    /// Represents the value indicating in which direction a scores table should be moved
    /// when attempting to change the appearance of a moduel from modal to normal by moving one step
    /// </summary>
    public enum FocusModalDirection
    {
        /// <summary>
        /// Identifies the horizontal direction that the scores table relatively to modal container
        /// </summary>
        Horizontal = 0x0,

        /// <summary>
        /// Identifies the vertical direction that the scores table moves relatively to the modal container
        /// </summary>
        Vertical = 0x1,

        /// <summary>
        /// Identifies both direction horizontal and vertical that the scores table moves as the same time
        /// towards the modal container
        /// </summary>
        Both = 0x2
    }
}
