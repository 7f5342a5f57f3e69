namespace Exams.Data
{
    public interface IProtectable
    {
        /// <summary>
        /// Gets the stored password check, or null when no password protects the object.
        /// </summary>
        Protection? GetProtection();
    }
}
