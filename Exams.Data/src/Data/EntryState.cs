namespace Exams.Data
{
    /// <summary>
    /// The state of an entry's value: none, NaN for an absent student, above the module ceiling, or a regular score.
    /// </summary>
    public enum EntryState
    {
        Invalid,
        Absent,
        Overgrade,
        Valid,
        Empty = Invalid,
        Aberrant = Overgrade,
        Filled = Valid
    }
}
