using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using Exams.Data;
using Exams.Serialization;
using Xunit;

namespace Exams.Tests.Files
{
    /// <summary>
    /// Opening a file that is no .xmdb gives a failed result with its reason, which the program shows in place of the document;
    /// a saved document is read back.
    /// </summary>
    public class FileSerializerTests
    {
        [Theory]
        [InlineData(0, DeserializationResult.FailReasons.EmptyFile)]
        [InlineData(999, DeserializationResult.FailReasons.InvalidFile)]     // too short to be a document
        [InlineData(4096, DeserializationResult.FailReasons.InvalidFile)]    // neither the .xmdb nor the old zip signature
        public void AFileThatIsNoDocument_FailsWithItsReason(int length, DeserializationResult.FailReasons reason)
        {
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, new byte[length]);

            var result = FileSerializer.Deserialize(path, true);

            Assert.False(result.IsSuccess);
            Assert.Equal(reason, result.FailReason);
            Assert.False(string.IsNullOrEmpty(result.GetMessage()));
        }

        [Fact]
        public void ASavedDocument_IsReadBackWithItsEntriesAndSupplements()
        {
            RunningApplication();
            var cls = new InstanceA1("6A", 20) { School = new School(), Teacher = new Teacher() };
            var module = new ModuleA1(cls, "M", 20);
            cls.Modules.Add(module);
            var student = new Student("A");
            cls.Students.Add(student);
            var session = new SessionA1(cls, "T1");
            var exam = new ExamA1(session, "T1", 1);
            session.Exams.Add(exam);
            cls.Sessions.Add(session);
            exam.GetEntry(student, module).Value = 12;
            exam.Supplements[student].Value = 1.5;
            exam.Supplements[student].Reason = "Project";
            string path = Path.GetTempFileName();

            new SerializerV1_1(new Document(cls)).Serialize(path);
            var read = (InstanceA1)FileSerializer.Deserialize(path, true).Document.Instance;

            var readExam = (ExamA)read.Sessions[0].Exams[0];
            var readStudent = read.Students[0];
            Assert.Equal(12, readExam.GetScore(readStudent, read.Modules[0]));
            Assert.Equal(1.5, readExam.Supplements[readStudent].Value);
            Assert.Equal("Project", readExam.Supplements[readStudent].Reason);
        }

        /// <summary>
        /// A document asks the running application for its session; Mono has no WPF, so the application's base type
        /// (System.Windows.Application, in PresentationFramework) is given as an empty class made here.
        /// </summary>
        static void RunningApplication()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                var name = new AssemblyName(e.Name);
                if (name.Name != "PresentationFramework") return null;
                var assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Run);
                assembly.DefineDynamicModule(name.Name).DefineType("System.Windows.Application", TypeAttributes.Public).CreateType();
                return assembly;
            };
            var type = typeof(Document).Assembly.GetType("Exams.Application");
            type.GetMethod("SetInfo").Invoke(Activator.CreateInstance(type), new object[] { new AppInfo() });
        }
    }
}
