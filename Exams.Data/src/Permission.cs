namespace Exams
{
    /// <summary>
    /// What a <see cref="Protection"/> may grant. No permission is defined yet: Protection.Permissions stays null.
    /// </summary>
    public enum Permission
    {
    }
}
