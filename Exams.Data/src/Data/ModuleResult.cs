/*
 * Computes per-student results for one module of a session, using the session's first exam.
 * Averages always come first, then optional mentions, ranks and pass statuses, each turned on by a
 * ResultOptions flag. The session-based constructors fill every dictionary at once through _init.
 * Those steps read Module, Exam, Students and Options, which must already be set. The
 * instance-based constructor marks the result general, so _init does nothing and every dictionary
 * stays empty; it never sets Module or Exam.
 */
using Exams.Rating;
using System.Linq;
using System.Collections.Generic;
using Exams.Data;

namespace Exams.Data
{
    public sealed class ModuleResult : IResult
    {
        // Properties

        public IDictionary<Student, double> Averages { get; } = new Dictionary<Student, double>();

        public InstanceBase Instance { get; }

        public ExamA Exam { get; }

        public string ModuleName { get; }

        public bool IsGeneral { get; }

        public IDictionary<Student, string> Mentions { get; } = new Dictionary<Student, string>();

        public ResultOptions Options { get; }

        public IDictionary<Student, double> Pounded { get; } = new Dictionary<Student, double>();

        public IDictionary<Student, Rank> Ranks { get; } = new Dictionary<Student, Rank>();

        public IDictionary<Student, bool?> Statuses { get; } = new Dictionary<Student, bool?>();

        public IEnumerable<Student> Students { get; }

        public ModuleA Module { get; set; }

        public SessionBase Session { get; }

        /// <summary>
        ///     Initializes a new instance of the ModuleResult class
        /// </summary>
        public ModuleResult(SessionBase session, ModuleBase module, IEnumerable<Student> students, ResultOptions options = ResultOptions.AverageOnly)
        {
            Module = module.Cast<ModuleA>();
            Session = session;
            // Averages are taken only from the session's first exam.
            Exam = Session.Exams[0].Cast<ExamA1>();
            Students = students;
            Options = options;
            // _init must run after every property above is assigned, because the populate steps
            // read them.
            _init();
        }

        /// <summary>
        ///     Initializes a new instance of the ModuleResult class class with default argument
        /// </summary>
        public ModuleResult(SessionBase session, ModuleBase module)
        : this(session, module, session.Students, ResultOptions.AverageOnly)
        {
        }

        public ModuleResult(SessionBase session, ModuleBase module, ResultOptions options)
        : this(session, module, session.Students, options)
        {
        }

        public ModuleResult(InstanceBase instance, string module, IEnumerable<Student> students, ResultOptions options)
        {
            // IsGeneral makes _init skip all population, so no dictionary is filled by this
            // constructor.
            IsGeneral = true;
            Instance = instance;
            ModuleName = module;
            Options = options;
            Students = students;
            _init();
        }

        private ModuleResult(ExamBase exam, ModuleBase module, IEnumerable<Student> students, ResultOptions option)
        {
            Exam = exam.Cast<ExamA>();
            Module = module.Cast<ModuleA>();
        }

        /// <summary>
        /// Returns true when every module with this module's name, in every session of the
        /// instance, has the same Ceiling. A session without such a module leaves the result
        /// unchanged, and an instance with no sessions yields true.
        /// </summary>
        public static bool CanGeneralize(InstanceBase instance, ModuleA module)
        {
            var result = true;

            foreach (var session in instance.Sessions)
            {
                result &= session.Modules.Where(x => x.Name == module.Name).All(x => x.Ceiling == module.Ceiling);
            }

            return result;
        }

        private void _init()
        {
            if (!IsGeneral)
            {
                // Averages must be filled first, since mentions, ranks and statuses all look up
                // Averages[student].
                _populateAverage();
                _populateMentions();
                _populateRanks();
                _populateStatuses();
            }
        }

        private void _populateMentions()
        {
            if (!Options.HasFlag(ResultOptions.Mentions))
            {
                return;
            }

            foreach (var student in Students)
            {
                if (!IsGeneral)
                {
                    // The mention is derived from the student's average, read on the module's
                    // Ceiling scale, by the default rating service.
                    Mentions.Add(student, RatingService.Default.Get(Averages[student], Module.Ceiling));
                }
                else
                {
                    Mentions.Add(student, RatingService.Default.Get(Averages[student], Module.Ceiling));
                }
            }
        }

        private void _populateAverage()
        {
            foreach (var student in Students)
            {
                // Dictionary.Add throws if the same student appears twice in Students.
                Averages.Add(student, Exam.GetScore(student, Module));
            }
        }

        private void _populateStatuses()
        {
            if (!Options.HasFlag(ResultOptions.Statuses))
            {
                return;
            }

            foreach (var student in Students)
            {
                // A NaN average gives a null status, meaning undetermined rather than failed.
                if (double.IsNaN(Averages[student]))
                {
                    Statuses.Add(student, null);
                }
                else
                {
                    // The pass mark is half the ceiling: with Ceiling 20, an average of 10 passes
                    // and 9.5 fails.
                    Statuses.Add(student, Averages[student] >= (Module.Ceiling * 0.50));
                }
            }
        }

        private void _populateRanks()
        {
            if (Options.HasFlag(ResultOptions.Ranks))
            {
                // Averages are sorted highest first, and NaN sorts as the smallest value, so
                // FindRank compares each average against the whole ordered list.
                List<double> values = Averages.Values.OrderByDescending(x => x).ToList();

                foreach (var student in Students)
                {
                    Ranks.Add(student, Rank.FindRank(values, Averages[student], true));
                }
            }
        }
    }
}
