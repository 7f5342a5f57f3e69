/*
 * Checks how a class, its sessions and an exam stay in step: which students each session includes,
 * which entries the exam holds, whether each object can be modified under locks and seals, and
 * which events report a change. Each test starts from a fresh class with one module M, students A
 * and B, session s1 holding exam E1, and a second session s2 made for the class but not added to
 * its Sessions.
 */
using System.Collections.Generic;
using Exams.Data;
using Xunit;

namespace Exams.Tests.Data
{
    public class SessionTests
    {
        readonly InstanceA1 cls = new InstanceA1("6A", 20);
        readonly ModuleA1 m;
        readonly Student a = new Student("A"), b = new Student("B");
        readonly SessionA1 s1, s2;
        readonly ExamA1 exam;

        public SessionTests()
        {
            m = new ModuleA1(cls, "M", 20);
            cls.Modules.Add(m);
            cls.Students.Add(a);
            cls.Students.Add(b);
            s1 = new SessionA1(cls, "T1");
            s2 = new SessionA1(cls, "T2");
            exam = new ExamA1(s1, "E1", 1);
            s1.Exams.Add(exam);
            cls.Sessions.Add(s1);
        }

        [Fact]
        public void ExcludeAndInclude_ChangeOneSession_AndItsExamFollows()
        {
            // Exclude gives 0 when it takes a student out and -1 when the student is already out;
            // an excluded student's entry is null, not an empty entry.
            Assert.Equal(0, s1.Exclude(a));

            Assert.False(s1.Includes(a));
            Assert.True(s2.Includes(a));
            Assert.False(exam.Includes(a));
            Assert.Null(exam.GetEntry(a, m));
            Assert.Equal(-1, s1.Exclude(a));

            // Including twice adds A once, after B, with a new entry that has no value.
            s1.Include(a);
            s1.Include(a);
            Assert.Equal(new[] { b, a }, s1.Students);
            Assert.Null(exam.GetEntry(a, m).Value);
        }

        [Fact]
        public void StudentsAddedToOrRemovedFromTheClass_FollowIntoItsSessions()
        {
            var codes = new List<int>();
            // Only s1 is listened to; ModificationAction values are compared with e.Action as
            // ints.
            s1.StudentsCollectionModified += (o, e) => codes.Add(e.Action);
            var c = new Student("C");

            // s2 is not in cls.Sessions, yet the test expects it to include C as well.
            cls.Students.Add(c);
            Assert.True(s1.Includes(c) && s2.Includes(c));
            exam.GetEntry(c, m).Value = 12;

            cls.Students.Remove(c);
            Assert.False(s1.Includes(c) || s2.Includes(c));
            Assert.Null(exam.GetEntry(c, m));
            Assert.Equal(new[] { ModificationAction.Added, ModificationAction.Removed }, codes);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("secret")]
        public void LockedSession_IsNotModifiable_AndOnlyItsPasswordUnlocksIt(string password)
        {
            // Lock succeeds once and fails while already locked. Without a password there is no
            // protection and any Unlock succeeds, even with a wrong one; with one, a wrong
            // password leaves the session locked.
            Assert.True(s1.Lock(password));
            Assert.False(s1.Lock(password));
            Assert.False(s1.IsModifiable || exam.IsModifiable);
            Assert.Equal(password != null, ((IProtectable)s1).GetProtection().HasValue);

            Assert.Equal(password == null, s1.Unlock("wrong"));
            if (password != null)
                Assert.True(s1.IsLocked && s1.Unlock(password));

            Assert.False(s1.IsLocked || s1.IsProtected);
            Assert.True(s1.IsModifiable && exam.IsModifiable);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("secret")]
        public void LockedClass_IsNotModifiable_AndOnlyItsPasswordUnlocksIt(string password)
        {
            // The same rules as a session's lock, applied to the class.
            Assert.True(cls.Lock(password));
            Assert.False(cls.IsModifiable);
            Assert.Equal(password != null, ((IProtectable)cls).GetProtection().HasValue);

            Assert.Equal(password == null, cls.Unlock("wrong"));
            if (password != null)
                Assert.True(cls.IsLocked && cls.Unlock(password));

            Assert.False(cls.IsLocked || cls.IsProtected);
            Assert.True(cls.IsModifiable);
        }

        [Fact]
        public void SealedSessionOrClass_IsNotModifiable()
        {
            // Sealing blocks the session and its exam but not the other session; sealing the class
            // blocks both levels.
            s1.IsSealed = true;
            Assert.False(s1.IsModifiable || exam.IsModifiable);
            Assert.True(s2.IsModifiable);

            s1.IsSealed = false;
            cls.IsSealed = true;
            Assert.False(s1.IsModifiable || exam.IsModifiable || cls.IsModifiable);
        }

        [Fact]
        public void WhileTheClassIsLocked_NoExamIsModifiable_AndUnlockingGivesEachSessionItsOwnState()
        {
            // The class lock overrides s1's own state while it lasts; afterwards s1 is modifiable
            // again and s2 is still sealed.
            s2.IsSealed = true;
            cls.Lock(null);
            Assert.False(s1.IsModifiable || exam.IsModifiable);

            cls.Unlock(null);
            Assert.True(s1.IsModifiable && exam.IsModifiable);
            Assert.False(s2.IsModifiable);
        }

        [Fact]
        public void ScoreEnteredInAnEntry_IsReadBackWithGetScore_AndReportedByTheClass()
        {
            ModificationEventArgs seen = null;
            cls.SessionExamEntryModified += (o, e) => seen = e;

            // The change is reported on the class, with the exam as Container and the new value as
            // Parameter.
            exam.GetEntry(a, m).Value = 13.5;

            Assert.Equal(13.5, exam.GetScore(a, m));
            Assert.Same(exam, seen.Container);
            Assert.Equal(13.5, seen.Parameter);
        }

        [Fact]
        public void SupplementOfAStudent_IsKeptByTheExam_AndRaisedThroughIt()
        {
            Supplement seen = null;
            exam.SupplementModified += (o, e) => seen = e.Origin as Supplement;

            // Indexing by student gives that student's supplement; the exam's SupplementModified
            // event carries it as Origin.
            exam.Supplements[a].Value = 1.5;

            Assert.Same(exam.Supplements[a], seen);
            Assert.Equal(1.5, exam.Supplements[a].Value);
        }

        [Fact]
        public void AChangeOfAnExam_IsReportedWithItsActionAndNewValue()
        {
            ModificationEventArgs seen = null;
            exam.Modified += (o, e) => seen = e;

            // A weight change is reported as action 2, with the new weight as a double Parameter.
            exam.Weight = 3;

            Assert.Equal(2, seen.Action);
            Assert.Equal(3d, seen.Parameter);
        }

        [Theory]
        [InlineData(null, 0d)]
        [InlineData(double.NaN, double.NaN)]
        public void GetScore_OfAnEmptyEntryIsZero_OfAnAbsentOneNaN(double? value, double score)
        {
            // An empty (null) entry scores 0, an absent (NaN) one scores NaN.
            exam.GetEntry(a, m).Value = value;
            Assert.Equal(score, exam.GetScore(a, m));
        }

        [Fact]
        public void ModulesAddedOrRemoved_RaiseTheirEvents_AndMovingKeepsTheEntries()
        {
            var codes = new List<int>();
            cls.ModulesCollectionModified += (o, e) => codes.Add(e.Action);
            s1.ModulesCollectionModified += (o, e) => codes.Add(e.Action);
            var m2 = new ModuleA1(cls, "M2", 10);

            // Adding raises 81 on the class and on s1, removing raises 82 on both, and Move raises
            // neither; s1's modules follow the class's order, and entries are kept per module
            // across the move.
            cls.Modules.Add(m2);
            exam.GetEntry(a, m2).Value = 7;
            cls.Modules.Move(1, 0);
            Assert.Same(m2, s1.Modules[0]);
            Assert.Equal(7, exam.GetScore(a, m2));

            cls.Modules.Remove(m2);
            Assert.Null(exam.GetEntry(a, m2));
            Assert.Equal(new[] { 81, 81, 82, 82 }, codes);
        }

        [Fact]
        public void RemovingAFamily_ClearsItFromItsModulesOnly()
        {
            var sciences = new ModuleFamily("Sciences");
            var arts = new ModuleFamily("Arts");
            var m2 = new ModuleA1(cls, "M2", 10) { Family = arts };
            cls.Modules.Add(m2);
            cls.ModuleFamilies.Add(sciences);
            cls.ModuleFamilies.Add(arts);
            m.Family = sciences;

            // Moving families leaves them on their modules; removing sciences through s1's
            // families clears it from M only.
            cls.ModuleFamilies.Move(1, 0);
            Assert.Same(sciences, m.Family);
            s1.ModuleFamilies.Remove(sciences);

            Assert.Null(m.Family);
            Assert.Same(arts, m2.Family);
        }
    }
}
