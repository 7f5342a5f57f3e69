namespace Exams.Data
{
    /// <summary>
    /// Raised after an entry change, when results computed from the sender are out of date.
    /// </summary>
    public delegate void UpsetEventHandler(object sender);
}
