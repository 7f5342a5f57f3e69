namespace Exams
{
    /// <summary>
    /// Defines the different kinds of flags supported by the cells inside a given sheet
    /// </summary>
    [System.Flags]
    public enum SheetFlags
    {
        /// <summary>
        /// Identifies an item without any flags 
        /// </summary>
        None = 0x0,

        /// <summary>
        /// Identifies a cell that is focused on a given sheet but
        /// doesn't own the focus at the time
        /// </summary>
        Focused = 0x1,

        /// <summary>
        /// Identifies an item or cell that is highlighted in a given sheet
        /// </summary>
        Highligted = 0x2,

        /// <summary>
        /// Identifies an item that cannot be cropped or where the content should always
        /// be aligned at the right side its size
        /// </summary>
        RightToLeft = 0x4,

        /// <summary>
        /// Identifies a sheet that floats on top of another sheets
        /// like a dialog might do
        /// </summary>
        Floating = 0x8,

        /// <summary>
        /// Identifies a hidden cell or columns from the sheet or window state view of the application
        /// </summary>
        Hidden = 0x10,

        /// <summary>
        /// Identifies a sheet that naturally has a banded look like the sheps on result card
        /// </summary>
        IsBanded = 0x20,

        /// <summary>
        /// Identifies a sheet that has an index on the first vertical added  
        /// </summary>
        IsIndexed = 0x40,

        /// <summary>
        /// Included for backward compatibility but deprecated for any use
        /// </summary>
        Flags = 0x80,

        /// <summary>
        /// Identifies a tab on the viewer as the active one
        /// </summary>
        Active = 0x100
    }
}
