using System;

namespace Exams.Data
{
    /// <summary>
    /// Flags, so a filter such as Combined matches either sex. Stored as its number.
    /// </summary>
    [Flags]
    public enum Sex
    {
        Male = 1,
        Female = 2,
        F = Female,
        Combined = Male | Female,
        All = Combined
    }
}
