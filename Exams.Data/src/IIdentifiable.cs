namespace Exams
{
    /// <summary>
    /// Anything that can be found by its unique id within a group of its kind (notes, comments, references in a file).
    /// </summary>
    public interface IIdentifiable
    {
        string Uid { get; }
        string GroupName { get; }
        string Name { get; }
    }
}
