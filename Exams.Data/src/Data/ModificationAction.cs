namespace Exams.Data
{
    /// <summary>
    /// The <see cref="ModificationEventArgs.Action"/> of a collection change; the parameter is the item.
    /// </summary>
    public static class ModificationAction
    {
        public const int Added = 81;
        public const int Removed = 82;
    }
}
