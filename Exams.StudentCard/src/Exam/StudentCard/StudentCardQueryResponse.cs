/*
 * Holds a student card query result: a result code fixed at construction, a changeable int format,
 * and optional path, stream, text, message and object payloads.
 */
using System.IO;

namespace Exam.StudentCard
{
  public class StudentCardQueryResponse
  {
    public StudentCardQueryResponse ( int resultCode, int format )
    {
      ResultCode = resultCode;
      Format = format;
    }

    public int ResultCode { get; }
    /// <summary>
    /// A plain int, so values outside StudentCardQueryResponseFormat are accepted.
    /// </summary>
    public int Format { get; set; }
    public string FilePath { get; set; }
    public Stream Stream { get; set; }
    public string Content { get; set; }
    public string Message { get; set; }
    public object Tag { get; set; }
    public object ObjectContent { get; set; }
  }

  public enum StudentCardQueryResponseFormat
  {
    FilePath = 1,
    Stream = 2,
    Text = 3,
    Undefined = 4
  }
}
