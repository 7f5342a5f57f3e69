/*
 * The tests write files into temporary paths and open them with FileSerializer.Deserialize. They
 * check the failure reason for files of zero bytes, for short files and for files with no known
 * signature. They check that a document written by SerializerV1_1 comes back with its scores,
 * supplements, file id and module links. A package in the old layout, built part by part under
 * /_doc/, checks how modules from different sessions are combined. Namespace equality is tested on
 * its own. Every test that builds or reads a document calls RunningApplication first.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Exams.Data;
using Exams.Serialization;
using System.Xml.Linq;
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
            // GetTempFileName creates an empty file, and WriteAllBytes replaces it with length
            // zero bytes, so the case with length 0 really is an empty file.
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, new byte[length]);

            var result = FileSerializer.Deserialize(path, true);

            Assert.False(result.IsSuccess);
            Assert.Equal(reason, result.FailReason);
            // Each reason must map to a message, since that text is what the program shows.
            Assert.False(string.IsNullOrEmpty(result.GetMessage()));
        }

        [Fact]
        public void ASavedDocument_IsReadBackWithItsEntriesAndSupplements()
        {
            RunningApplication();
            // School and Teacher are set to empty objects so the instance has both when it is
            // written.
            var cls = new InstanceA1("6A", 20) { School = new School(), Teacher = new Teacher() };
            var module = new ModuleA1(cls, "M", 20);
            cls.Modules.Add(module);
            var student = new Student("A");
            cls.Students.Add(student);
            var session = new SessionA1(cls, "T1");
            var exam = new ExamA1(session, "T1", 1);
            session.Exams.Add(exam);
            cls.Sessions.Add(session);
            // A score is set through the entry for a student and module pair, while a supplement
            // belongs to the student on the exam.
            exam.GetEntry(student, module).Value = 12;
            exam.Supplements[student].Value = 1.5;
            exam.Supplements[student].Reason = "Project";
            string path = Path.GetTempFileName();

            new SerializerV1_1(new Document(cls)).Serialize(path);
            var read = (InstanceA1)FileSerializer.Deserialize(path, true).Document.Instance;

            // The read objects are new ones, so the checks look up scores with the read student
            // and module, not with the originals.
            var readExam = (ExamA)read.Sessions[0].Exams[0];
            var readStudent = read.Students[0];
            Assert.Equal(12, readExam.GetScore(readStudent, read.Modules[0]));
            Assert.Equal(1.5, readExam.Supplements[readStudent].Value);
            Assert.Equal("Project", readExam.Supplements[readStudent].Reason);
        }

        [Fact]
        public void ASavedDocument_LinksItsModulesToTheInstance_AndKeepsItsFileIdWhenSavedAgain()
        {
            RunningApplication();
            var cls = new InstanceA1("6A", 20) { School = new School(), Teacher = new Teacher() };
            cls.Modules.Add(new ModuleA1(cls, "M", 20));
            var document = new Document(cls);
            string path = Path.GetTempFileName();

            new SerializerV1_1(document).Serialize(path);
            // The FileId is taken after the first save. The second save into the same path must
            // keep it, and reading the file back must give the same id.
            string fileId = document.FileState.FileId;
            new SerializerV1_1(document).Serialize(path);

            Assert.False(string.IsNullOrEmpty(fileId));
            Assert.Equal(fileId, FileSerializer.Deserialize(path, true).Document.FileState.FileId);
            // The package starts after the 56-byte header. SubStream's third argument is an end
            // position, so passing the file length covers the rest of the file.
            using (var file = File.OpenRead(path))
            using (var package = Package.Open(new SubStream(file, 56, (int)file.Length), FileMode.Open, FileAccess.Read))
            {
                var modules = XDocument.Load(package.GetPart(new Uri("/document/Modules.xml", UriKind.Relative)).GetStream());
                // A module points to its instance as "@" followed by the instance's Uid, not as a
                // copy of it.
                Assert.Equal("@" + cls.Uid, (string)modules.Root.Element("Module").Attribute("Instance"));
            }
        }

        [Fact]
        public void Namespaces_EqualByPrefixOrByUrl_AreOneKey()
        {
            // The first and second namespaces share a prefix that differs only in case, and the
            // first and third share a URL. Both later adds equal the first, so the set keeps one
            // item.
            var set = new System.Collections.Generic.HashSet<Namespace> { new Namespace("l1", "https://a"), new Namespace("L1", "https://b"), new Namespace("ar", "https://a") };
            Assert.Single(set);
        }

        [Fact]
        public void AnOldFile_KeepsTheScoresOfAModuleThatOnlyALaterSessionHas()
        {
            RunningApplication();
            string path = Path.GetTempFileName();
            using (var package = Package.Open(path, FileMode.Create))
            {
                // level.xml lists two sessions, which match the two session parts below.
                OldPart(package, "level.xml", "<l name='6A' ceil='20'><sessions><s/><s/></sessions></l>");
                OldPart(package, "people.xml", "<p><list><s _i='s1' firstname='A' lastname='B'/></list></p>");
                OldPart(package, "Sessions/Session0.xml", "<s _i='t1' name='T1'><modules_families/><modules>" +
                    "<m _i='m1' name='Math' ceil='20'/></modules><data><r o='s1' sc='12'/></data></s>");
                // The later session repeats Math and adds Art, and its row "14,9" gives one score
                // per module in the order they are listed.
                OldPart(package, "Sessions/Session1.xml", "<s _i='t2' name='T2'><modules_families/><modules>" +
                    "<m _i='m2' name='Math' ceil='20'/><m _i='m3' name='Art' ceil='20'/></modules><data><r o='s1' sc='14,9'/></data></s>");
            }

            var result = FileSerializer.Deserialize(path, true);

            Assert.True(result.IsSuccess);
            var read = (InstanceA1)result.Document.Instance;
            // Math appears once because modules with the same name merge, and Art is kept even
            // though only the second session has it.
            Assert.Equal(new[] { "Math", "Art" }, read.Modules.Select(x => x.Name));
            var exam = (ExamA)read.Sessions[1].Exams[0];
            // In the second session's exam, Math reads 14 and Art reads 9, the two values of the
            // comma-separated row.
            Assert.Equal(14, exam.GetScore(read.Students[0], read.Modules[0]));
            Assert.Equal(9, exam.GetScore(read.Students[0], read.Modules[1]));
        }

        static void OldPart(Package package, string name, string xml)
        {
            // Disposing the writer flushes the text into the part's stream while the package is
            // still open.
            using (var writer = new StreamWriter(package.CreatePart(new Uri("/_doc/" + name, UriKind.Relative), "application/xml").GetStream()))
                writer.Write(xml);
        }

        /// <summary>
        /// A document asks the running application for its session; Mono has no WPF, so the application's base type
        /// (System.Windows.Application, in PresentationFramework) is given as an empty class made here.
        /// </summary>
        static void RunningApplication()
        {
            // The handler builds an in-memory assembly named PresentationFramework holding an
            // empty public System.Windows.Application. For any other name it returns null, so
            // normal resolution goes on.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                var name = new AssemblyName(e.Name);
                if (name.Name != "PresentationFramework") return null;
                var assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Run);
                assembly.DefineDynamicModule(name.Name).DefineType("System.Windows.Application", TypeAttributes.Public).CreateType();
                return assembly;
            };
            // Exams.Application is found by name, created with Activator, and given a new AppInfo
            // through SetInfo using reflection.
            var type = typeof(Document).Assembly.GetType("Exams.Application");
            type.GetMethod("SetInfo").Invoke(Activator.CreateInstance(type), new object[] { new AppInfo() });
        }
    }
}
