namespace Exams
{
    /// <summary>
    /// What a <see cref="Protection"/> may grant. No permission is defined yet: Protection.Permissons stays null.
    /// </summary>
    public enum Permission
    {
    }
}
