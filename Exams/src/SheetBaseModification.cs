namespace Exams
{
    /// <summary>
    /// Represents the different kinds of modification to be procided by the mention status service
    /// component for tracking modification on the mentions list of the instance
    /// </summary>
    public enum SheetBaseModification
    {
        /// <summary>
        /// Identifies a modification of Mentions or Hidden list. Modifications are taking into account
        /// and so when are most changes to the instance to known the sheet host
        /// </summary>
        Hidden = 0,
    }
}
