/*
 * Bundles a student's name, a module name, a nullable score and its entry state.
 */
using Exams.Data;

namespace Exams
{
    public struct EntryAssistantData
    {
        public double? Score { get; set; }
        public EntryState State { get; set; }
        public string StudentFullName { get; set; }
        public string Module { get; set; }
    }
}
