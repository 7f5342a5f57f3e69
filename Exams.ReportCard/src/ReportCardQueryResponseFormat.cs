/*
 * Names how a report card response delivers its result; the values start at 1.
 */
namespace Exams.ReportCard
{
    public enum ReportCardQueryResponseFormat : int
    {
        FilePath = 1,
        Stream = 2,
        Text = 3,
        Undefined = 4,
    }
}
