using System.Collections.Generic;

namespace Exams.Data
{
    /// <summary>
    /// The results of a class, a session or a module, as the assessment views read them.
    /// </summary>
    public interface IResult
    {
        IEnumerable<Student> Students { get; }
        IDictionary<Student, double> Averages { get; }
    }
}
