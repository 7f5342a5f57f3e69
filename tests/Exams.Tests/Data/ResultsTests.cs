/*
 * Checks how SessionResult, ModuleResult and InstanceResult turn the scores of a small class into
 * averages, totals, ranks, mentions and pass statuses. xUnit builds a fresh class with two
 * one-exam sessions for each test, while the static constructor sets once, for all tests, the
 * default rating template that names the mentions. The expected numbers follow one rule traced in
 * the comments: points of the counted modules over their ceilings, scaled to the class's 20, with
 * absent (NaN) scores and the unweighted module left out and empty (null) scores counting 0.
 */
using System;
using System.IO;
using System.Linq;
using Exams.Data;
using Exams.Rating;
using Xunit;

namespace Exams.Tests.Data
{
    /// <summary>
    /// A class on 20 with modules M1 /20, M2 /10 and an unweighted Conduct /10, three students and two sessions of one exam.
    /// </summary>
    public class ResultsTests
    {
        readonly InstanceA1 cls = new InstanceA1("6A", 20);
        readonly Student a = new Student("A"), b = new Student("B"), c = new Student("C");
        readonly ModuleA1[] modules;
        readonly SessionA1 s1, s2;

        /// <summary>
        /// Mentions by lower bound on 20: from 0 Faible, from 10 Passable, from 14 Bien; so 15.33
        /// gives Bien and 12 Passable.
        /// </summary>
        static ResultsTests()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            RatingService.Default.Initialize(dir);
            var template = new RatingTemplate("Standard", 20, new[] { "fr" });
            template.Stops[0] = new[] { "Faible" };
            template.Stops[10] = new[] { "Passable" };
            template.Stops[14] = new[] { "Bien" };
            RatingService.Default.Add(template);
            RatingService.Default.SetDefault(template);
        }

        public ResultsTests()
        {
            modules = new[] { new ModuleA1(cls, "M1", 20), new ModuleA1(cls, "M2", 10), new ModuleA1(cls, "Conduct", 10) { IsUnweighted = true } };
            foreach (var m in modules) cls.Modules.Add(m);
            foreach (var s in new[] { a, b, c }) cls.Students.Add(s);
            // Each array is one student (A, B, C) across M1, M2 and Conduct; null is an empty
            // entry, NaN an absent one.
            s1 = Session("T1", new double?[] { 15, 8, 2 }, new double?[] { 12, 6, 10 }, new double?[] { double.NaN, 6, 0 });
            s2 = Session("T2", new double?[] { 15, 7, null }, new double?[] { null, 9, null }, new double?[] { 20, 10, null });
        }

        SessionA1 Session(string name, params double?[][] scores)
        {
            var session = new SessionA1(cls, name);
            var exam = new ExamA1(session, name, 1);
            session.Exams.Add(exam);
            cls.Sessions.Add(session);
            var students = new[] { a, b, c };
            for (int s = 0; s < 3; s++)
                for (int m = 0; m < 3; m++)
                    exam.GetEntry(students[s], modules[m]).Value = scores[s][m];
            return session;
        }

        /// <summary>
        /// Reads a per-student map in the order A, B, C so it lines up with the expected arrays.
        /// </summary>
        double[] Of<T>(System.Collections.Generic.IDictionary<Student, T> map, Func<T, double> f) => new[] { a, b, c }.Select(x => f(map[x])).ToArray();

        [Fact]
        public void SessionResult_AverageIsPointsOverCeilingsOfCountedModulesOnSessionCeiling_Rounded_AbsentAndUnweightedLeftOut()
        {
            var r = new SessionResult(s1, ResultOptions.AllowDisplayAll);

            // A: (15 + 8) / 30 * 20, B: 18 / 30 * 20, C: M1 absent, 6 / 10 * 20
            Assert.Equal(new[] { 15.33, 12, 12 }, Of(r.Averages, x => x));
            Assert.Equal(new double[] { 23, 18, 6 }, Of(r.Totals, x => x));
            // The asterisk marks a tie: B and C both average 12 and share rank 2.
            Assert.Equal(new[] { "1", "2*", "2*" }, new[] { a, b, c }.Select(x => r.Ranks[x].ToString()));
            Assert.Equal(new[] { "Bien", "Passable", "Passable" }, new[] { a, b, c }.Select(x => r.Mentions[x]));
            Assert.Empty(r.Statuses);
        }

        [Fact]
        public void Supplements_AddToTheSessionAverageWithinTheCeiling_AndRanksFollow()
        {
            var exam = (ExamA)s1.Exams[0];
            // B's 1 on 20 is worth 1 * 30 / 20 = 1.5 points: 18 + 1.5 = 19.5, average 13. A's 10
            // would give 25.33 and 38 points, so both are held to the ceilings 20 and 30, and C,
            // now third, loses the tie.
            exam.Supplements[b].Value = 1;
            exam.Supplements[a].Value = 10;

            var r = new SessionResult(s1, ResultOptions.Ranks | ResultOptions.Totals);

            Assert.Equal(new double[] { 20, 13, 12 }, Of(r.Averages, x => x));
            Assert.Equal(new double[] { 30, 19.5, 6 }, Of(r.Totals, x => x));
            Assert.Equal(new[] { "1", "2", "3" }, new[] { a, b, c }.Select(x => r.Ranks[x].ToString()));
        }

        [Fact]
        public void EachSession_RoundsWithItsOwnRules()
        {
            // At two decimals, T1 rounds up and T2 rounds down, each by its own Math.
            s1.Math.RoundingMode = RoundingMode.Up;
            s2.Math.RoundingMode = RoundingMode.Down;

            // A: 15.333 in T1, 14.667 in T2
            Assert.Equal(15.34, new SessionResult(s1, a).Averages[a]);
            Assert.Equal(14.66, new SessionResult(s2, a).Averages[a]);
        }

        [Fact]
        public void ModuleResult_IsTheFirstExamScore_AndYearResult_IsTheMeanOfSessionAverages()
        {
            // T1's M1 scores on 20; the absent score gives NaN and no status, while 15 and 12
            // reach half of 20.
            var module = new ModuleResult(s1, modules[0], ResultOptions.Statuses);
            Assert.Equal(new[] { 15, 12, double.NaN }, Of(module.Averages, x => x));
            Assert.Equal(new bool?[] { true, true, null }, new[] { a, b, c }.Select(x => module.Statuses[x]));

            // T2: A 22 / 30 * 20 = 14.67, B empty M1 counts 0: 9 / 30 * 20 = 6, C 30 / 30 * 20 = 20
            var year = new InstanceResult(cls, ResultOptions.Totals | ResultOptions.Ranks);
            Assert.Equal(new double[] { 15, 9, 16 }, Of(year.Averages, x => x));
            Assert.Equal(new double[] { 45, 27, 36 }, Of(year.Totals, x => x));
            Assert.Equal(new double[] { 2, 3, 1 }, Of(year.Ranks, x => x.Value));
        }

        [Fact]
        public void AModule_GeneralizesOnlyWhileEachSessionsModuleOfItsNameHasItsCeiling()
        {
            Assert.True(ModuleResult.CanGeneralize(cls, modules[0]));

            // A second module named M1 with ceiling 10 no longer matches the first one's 20.
            cls.Modules.Add(new ModuleA1(cls, "M1", 10));

            Assert.False(ModuleResult.CanGeneralize(cls, modules[0]));
        }

        [Fact]
        public void Ranks_OfSomeStudents_AreAmongAllStudentsOfTheSession()
        {
            // Asking for ranks computes all three averages so that C can be ranked, tied second
            // with B; without Ranks only C's average is there.
            var r = new SessionResult(s1, c, ResultOptions.Ranks);

            Assert.Equal("2*", r.Ranks[c].ToString());
            Assert.Equal(3, r.Averages.Count);
            Assert.Single(new SessionResult(s1, c).Averages);
        }

        [Theory]
        [InlineData(0d, false)]
        [InlineData(4.5, true)]
        public void Status_PassesAtHalfTheCeilingLessTolerance_AndIsNullWhenNothingCounts(double tolerance, bool passes)
        {
            // In T2, B averages 9 / 30 * 20 = 6; the pass mark is 20 / 2 less the tolerance, so 10
            // fails B and 10 - 4.5 = 5.5 passes. C keeps only the unweighted, empty Conduct, so
            // nothing counts: no status and a NaN total.
            cls.Tolerance = tolerance;
            var exam = (ExamA)s2.Exams[0];
            exam.GetEntry(c, modules[0]).Value = exam.GetEntry(c, modules[1]).Value = double.NaN;

            var r = new SessionResult(s2, ResultOptions.Statuses);

            Assert.Equal(new bool?[] { true, passes, null }, new[] { a, b, c }.Select(x => r.Statuses[x]));
            Assert.True(double.IsNaN(r.Totals[c]));
        }

        [Fact]
        public void FullYear_AStudentInNoSessionHasNoAverage()
        {
            // Excluded from both sessions, C has no session average to take the mean of.
            s1.Exclude(c);
            s2.Exclude(c);

            var year = new InstanceResult(cls, c);

            Assert.True(double.IsNaN(year.Averages[c]));
        }

        [Fact]
        public void ExamWeight_AndModuleA2Weight_MultiplyBothScoreAndCeiling()
        {
            // X weighs 3 and T1b weighs 2; only A's entries are filled in T1b, and the result is
            // asked for A alone.
            var x = new ModuleA2(cls, "X", 20, 3);
            cls.Modules.Add(x);
            var t1 = (ExamA)s1.Exams[0];
            var t1b = new ExamA1(s1, "T1b", 2);
            s1.Exams.Add(t1b);
            t1.GetEntry(a, x).Value = 16;
            t1b.GetEntry(a, x).Value = 10;
            t1b.GetEntry(a, modules[0]).Value = t1b.GetEntry(a, modules[1]).Value = 5;

            // T1: 23 + 3 * 16 over 30 + 3 * 20, T1b: 2 * (5 + 5 + 3 * 10) over 2 * 90; 151 / 270 * 20 = 11.185
            var r = new SessionResult(s1, a);

            Assert.Equal(151, r.Totals[a]);
            Assert.Equal(11.19, r.Averages[a]);
        }
    }
}
