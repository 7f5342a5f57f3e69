/*
 * Names the states a licensing time file check can report.
 */
namespace Exams.Licensing
{
    internal enum TimeFileStatus
    {
        Missing,
        Tempered,
        Invalid,
        Ok
    }
}
