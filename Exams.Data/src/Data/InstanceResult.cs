/*
 * Builds per-student results for an instance out of one SessionResult per session, each computed
 * with totals. Everything is computed once in the constructor through _init: averages always, then
 * totals and ranks by Options flags, then either mentions or statuses. Averages must exist before
 * ranks, mentions and statuses read them. Results that were not requested leave their property
 * null, or Statuses empty.
 */
using Exams.Rating;
using System.Collections.Generic;
using System.Linq;

namespace Exams.Data {
    public class InstanceResult : IResult {
        #region Properties

        private SessionResult[] _sessionResults;

        public InstanceBase Instance { get; }

        public ResultOptions Options { get; private set; }

        public IDictionary<Student, string> Mentions { get; private set; }

        /// <summary>
        /// Average grade of an instance would be the mean average of all sessions.
        /// </summary>
        public IDictionary<Student, double> Averages { get; private set; }

        public IDictionary<Student, Rank> Ranks { get; private set; }

        /// <summary>
        /// List of students <b>for ranks</b>.
        /// </summary>
        public IEnumerable<Student> Students { get; private set; }

        public IDictionary<Student, bool?> Statuses { get; } = new Dictionary<Student, bool?>();

        public Dictionary<Student, double> Totals { get; private set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Students is the set reported on; the Options flags choose which maps are filled.
        /// </summary>
        public InstanceResult(InstanceBase instance, IEnumerable<Student> students, ResultOptions options = ResultOptions.AverageOnly) {
            Instance = instance;
            Students = students;

            Options = options;

            _init();
        }

        /// <summary>
        /// Wraps a single student so the per-student maps each hold one key.
        /// </summary>
        public InstanceResult(InstanceBase @class, Student student, ResultOptions options = ResultOptions.AverageOnly) : this(@class, new List<Student> { student }, options) {
        }

        /// <summary>
        /// Reports on every student of the instance.
        /// </summary>
        public InstanceResult(InstanceBase @class, ResultOptions options = ResultOptions.AverageOnly) : this(@class, @class.Students, options) {
        }

        #endregion Constructors

        /// <summary>
        /// Steps run in a fixed order, because later maps index into Averages.
        /// </summary>
        private void _init() {
            // initialize all result maps
            _sessionResults = Instance.Sessions.Select(x => new SessionResult(x, x.Students, ResultOptions.Totals)).ToArray();

            // compute averages
            _computeAverages();

            // compute totals
            if (Options.HasFlag(ResultOptions.Totals))
                _computeTotals();

            // compute ranks
            if (Options.HasFlag(ResultOptions.Ranks))
                _computeRanks();

            // compute mentions
            if (Options.HasFlag(ResultOptions.Mentions)) {
                // Mentions take precedence, so Statuses is filled only when the Mentions flag is
                // absent.
                _computeMentions();
            } else if (Options.HasFlag(ResultOptions.Statuses)) {
                _populateStatuses();
            }
        }

        private void _computeAverages() {
            // When ranking, averages cover every instance student, so a rank is relative to the
            // whole instance; ranking one student among 30 needs all 30 averages.
            var students = Options.HasFlag(ResultOptions.Ranks) ? Instance.Students : Students;
            Averages = new Dictionary<Student, double>();

            foreach (var student in students) {
                var values = _sessionResults.Where(x => x.Session.Includes(student));
                // The mean of the session averages counts only sessions that include the student,
                // for example 12 and 15 give 13.5 before rounding; with no such session the
                // average is NaN.
                var average = values.Any() ? values.Average(x => x.Averages[student]) : double.NaN;

                Averages.Add(student, Instance.Math.Round(average));
            }
        }

        private void _computeRanks() {
            Ranks = new Dictionary<Student, Rank>();
            // The sequence is lazy, so ToArray re-sorts all averages for each student.
            var averages = Averages.Values.OrderByDescending(x => x);

            foreach (var student in Students) {
                Ranks.Add(student, Rank.FindRank(averages.ToArray(), Averages[student], true));
            }
        }

        private void _computeMentions() {
            Mentions = new Dictionary<Student, string>();
            var service = RatingService.Default;

            foreach (var student in Students) {
                // The mention comes from the default rating service, given the average and the
                // instance's ceiling.
                Mentions.Add(student, service.Get(Averages[student], Instance.Ceiling));
            }
        }

        private void _computeTotals() {
            Totals = new Dictionary<Student, double>();

            // A total sums the session totals over the sessions that include the student; with
            // none it is 0.
            foreach (var student in Students) {
                // take all result from sessions where student enlisted
                var values = _sessionResults.Where(x => x.Session.Includes(student));
                // compute student total
                var total = values.Sum(x => x.Totals[student]);

                // add entry
                Totals.Add(student, total);
            }
        }

        private void _populateStatuses() {
            foreach (var student in Students) {
                // A NaN average, meaning no sessions, gives a null, undetermined status.
                if (double.IsNaN(Averages[student])) {
                    Statuses.Add(student, null);
                    continue;
                }
                // A student passes at half the ceiling less the tolerance: with ceiling 20 and
                // tolerance 0.25, 9.8 passes and 9.7 fails.
                Statuses.Add(student, Averages[student] >= Instance.Ceiling * 0.5 - Instance.Tolerance);
            }
        }
    }
}
