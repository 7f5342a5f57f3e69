/*
 * Fixes ExamA's type to TYPE; the id constructor takes id before session, unlike the base, which
 * takes session first.
 */
namespace Exams.Data {
    public class ExamA1 : ExamA {
        public const string TYPE = "Exam.A1";

        public ExamA1(string id, SessionBase session, string name, double weight) : base(session, id, TYPE, name, weight) {
        }

        public ExamA1(SessionBase session, string name, double weight) : base(session, TYPE, name, weight) {
        }
    }
}
