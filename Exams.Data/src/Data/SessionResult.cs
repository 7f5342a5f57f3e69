using Exams.Rating;
using System.Collections.Generic;
using System.Linq;

namespace Exams.Data
{
    public class SessionResult : IResult
    {
        #region Properties

        public SessionBase Session { get; }

        public ResultOptions Options { get; private set; }

        public IDictionary<Student, string> Mentions { get; private set; }

        /// <summary>
        /// A student's points over the ceilings of the modules that count, on the session ceiling.
        /// </summary>
        public IDictionary<Student, double> Averages { get; } = new Dictionary<Student, double>();

        /// <summary>
        /// A student's points in the modules that count.
        /// </summary>
        public IDictionary<Student, double> Totals { get; } = new Dictionary<Student, double>();

        public IDictionary<Student, Rank> Ranks { get; private set; }

        /// <summary>
        /// List of students <b>for ranks</b>.
        /// </summary>
        public IEnumerable<Student> Students { get; private set; }

        public IDictionary<Student, bool?> Statuses { get; } = new Dictionary<Student, bool?>();

        #endregion Properties

        #region Constructors

        public SessionResult(SessionBase session, IEnumerable<Student> students, ResultOptions options = ResultOptions.AverageOnly)
        {
            Session = session;
            Students = students;
            Options = options;

            _init();
        }

        public SessionResult(SessionBase session, Student student, ResultOptions options = ResultOptions.AverageOnly) : this(session, new List<Student> { student }, options)
        {
        }

        public SessionResult(SessionBase session, ResultOptions options = ResultOptions.AverageOnly) : this(session, session.Students, options)
        {
        }

        #endregion Constructors

        private void _init()
        {
            // averages and totals come together; ranks need those of every student of the session
            foreach (var student in Options.HasFlag(ResultOptions.Ranks) ? Session.Students : Students)
                _compute(student);

            if (Options.HasFlag(ResultOptions.Ranks))
                _computeRanks();

            if (Options.HasFlag(ResultOptions.Mentions))
                _computeMentions();
            else if (Options.HasFlag(ResultOptions.Statuses))
                _populateStatuses();
        }

        /// <summary>
        /// Each score counts with its ceiling, times the exam's weight and, for a ModuleA2, the module's weight.
        /// Unweighted modules and absent (NaN) scores do not count; an empty entry counts as 0. A student
        /// with nothing that counts has a NaN total and average. The student's supplements, weighted like the
        /// exams, add to the average, which stays within 0 and the session ceiling; the total follows it.
        /// </summary>
        private void _compute(Student student)
        {
            double points = 0, ceilings = 0, supplements = 0, weights = 0;
            foreach (var exam in Session.Exams.OfType<ExamA>())
            {
                supplements += exam.Supplements[student].Value * exam.Weight;
                weights += exam.Weight;
                foreach (var module in Session.Modules.Where(x => !x.IsUnweighted))
                {
                    var score = exam.GetScore(student, module);
                    if (double.IsNaN(score))
                        continue;
                    var weight = exam.Weight * ((module as ModuleA2)?.Weight ?? 1d);
                    points += score * weight;
                    ceilings += module.Ceiling * weight;
                }
            }

            var raw = points / ceilings * Session.Ceiling;
            var average = System.Math.Min(System.Math.Max(raw + (weights == 0 ? 0 : supplements / weights), 0), Session.Ceiling);
            Totals.Add(student, ceilings == 0 ? double.NaN : points + (average - raw) / Session.Ceiling * ceilings);
            Averages.Add(student, Session.Math.Round(average));
        }

        private void _computeRanks()
        {
            Ranks = new Dictionary<Student, Rank>();
            var averages = Averages.Values.OrderByDescending(x => x).ToArray();

            foreach (var student in Students)
                Ranks.Add(student, Rank.FindRank(averages, Averages[student], true));
        }

        private void _computeMentions()
        {
            Mentions = new Dictionary<Student, string>();

            foreach (var student in Students)
                Mentions.Add(student, RatingService.Default.Get(Averages[student], Session.Ceiling));
        }

        private void _populateStatuses()
        {
            foreach (var student in Students)
            {
                if (double.IsNaN(Averages[student]))
                    Statuses.Add(student, null);
                else
                    Statuses.Add(student, Averages[student] >= Session.Ceiling * 0.5 - Session.Instance.Tolerance);
            }
        }
    }
}
