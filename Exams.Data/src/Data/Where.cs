namespace Exams.Data
{
    /// <summary>
    /// Where a change comes from: the action code of the Modified events of people and entries.
    /// </summary>
    public enum Where
    {
        Person = 1,
        EntryValue = 2
    }
}
