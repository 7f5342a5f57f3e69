/*
 * Has the same names and values as the public Exam.StudentCard enum but is visible only inside its
 * assembly.
 */
namespace Exams.StudentCard
{
  internal enum StudentCardQueryResponseFormat
  {
    FilePath = 1,
    Stream = 2,
    Text = 3,
    Undefined = 4
  }
}
