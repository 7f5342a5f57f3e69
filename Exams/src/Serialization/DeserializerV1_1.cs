/*
 * Reads a version 1 exams file: a fixed 56-byte binary header followed by a zip package whose
 * Relationships.xml maps schema URIs to entry names, each entry parsed as a Node. DeserializerV1_1
 * does the whole read in its constructor, building a Document whose InstanceA1 holds the school,
 * students, teacher, class, sessions, module families, modules, exams and entries. Later steps
 * find earlier objects by Uid in the reader's dictionaries, so the step order in Deserialize
 * matters. Header lays out and reads the binary prefix. The metadata classes describe the
 * application, file and machine a file comes from.
 */
using Exams.Data;
using Exams.Packaging;
using Exams.ReportCard;
using Exams.StudentCard;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace Exams.Serialization
{
    /// <summary>
    /// Meant for one stream: all state is filled once, by the constructor, and read back through
    /// Document and the Is* flags.
    /// </summary>
    class DeserializerV1_1 : IDeserializer
    {

        public byte[] VALID_MAGIC { get; } = new byte[4] { 0xFF, (byte)'x', (byte)'m', (byte)'s' };

        /// <summary>
        /// Set by readHeader and then used by CheckVersion for the version bytes and by readZip for
        /// the content offsets.
        /// </summary>
        private Header header;

        /// <summary>
        /// Null unless the package has a localization entry; it is passed to the Document built in
        /// readDoc.
        /// </summary>
        private CultureInfo altCulture;

        private List<Tuple<SessionBase, Student>> excluded = new List<Tuple<SessionBase, Student>>();
        /// <summary>
        /// Format URI to entry name, filled by readRelationships. Every later lookup goes through
        /// getNodeByFormat and this map.
        /// </summary>
        private Dictionary<string, string> _relationships = new Dictionary<string, string>();

        /// <summary>
        /// Uid to object tables. A reference in a node carries one extra leading character that
        /// GetByRef drops before the lookup.
        /// </summary>
        private Dictionary<string, SessionBase> _sessions = new Dictionary<string, SessionBase>();
        private Dictionary<string, ExamBase> _exams = new Dictionary<string, ExamBase>();
        private Dictionary<string, Student> _students = new Dictionary<string, Student>();
        private Dictionary<string, Teacher> _teachers = new Dictionary<string, Teacher>();
        private Dictionary<string, ModuleBase> _modules = new Dictionary<string, ModuleBase>();
        private Dictionary<string, ModuleFamily> _moduleFamilies = new Dictionary<string, ModuleFamily>();
    
        /// <summary>
        /// The package inside the header's content range, opened by readZip.
        /// </summary>
        private Zip zip;
        /// <summary>
        /// Filled by readmetadata. Its Version decides how readClass reads the class names.
        /// </summary>
        private FileMetadata File;
        /// <summary>
        /// Namespace2 is the property namespace of the second-language (L1) values, taken from the
        /// localization entry.
        /// </summary>
        private FileState FileState; string Namespace2;

        /// <summary>
        /// Class is the instance's existing Class object, filled in place by readClass.
        /// </summary>
        private Class Class; private InstanceBase Instance;

        private FileStream FileStream;

        /// <summary>
        /// The whole read runs here, so a finished object has already reached IsCompleted or
        /// stopped early. FilePath comes from the stream's name.
        /// </summary>
        public DeserializerV1_1(FileStream stream)
        {
            this.FileStream = stream;
            FilePath = stream.Name;

            Deserialize();
        }

        public bool IsDebugging { get; set; }
        /// <summary>
        /// Writes to AppLog only while IsDebugging is true; the caller's member name fills method.
        /// </summary>
        private void Log(string operation = null,
            [System.Runtime.CompilerServices.CallerMemberName]
            string method = null)
        {
            if (!IsDebugging) return;

            AppLog.Log($"Deserializing <<${FilePath}>>",
                $"Method: {method}\n" +
                $"Operation: {operation}");
        }


        /// <summary>
        /// The order matters in several places. The relationships must load before any
        /// getNodeByFormat. Metadata must come before buildFileState and readClass, and
        /// localization before readDoc, which also sets IsBilingual for the L1 reads. The instance
        /// must exist before school, people and class. Students and sessions must be read before
        /// exclusions, families before modules, and exams before entries. An unreadable version
        /// returns with IsCompleted false and Document null.
        /// </summary>
        private void Deserialize()
        {
            Log("initiating");
            readHeader();
            CheckVersion();

            if (!IsReadableVersion) return;

            readZip();
            readRelationships();


            readmetadata();
            buildFileState();

            readLocalization();

            readDoc();
            readInstance();


            readSchool();

            readStudents();
            readTeachers();
            readClass();

            readSessions();
            readExcludedStudents();

            readModuleFamilies();
            readModules();

            readExams();
            readEntries();


            IsCompleted = true;
        }




        /// <summary>
        /// Only the first child is read. A code of "-" selects the invariant culture; any other
        /// code is passed to CultureInfo.
        /// </summary>
        private void readLocalization()
        {
            const string LOC = "https://schemas.exams.com/2022/relationships/localization";
            Node node = getNodeByFormat(LOC);
            if (node != null && node.Children.Any())
            {
                Log("Reading Locales");

                string locale = node.Children[0].GetProperty<string>("Code", null);
                string _namespace = node.Children[0].GetProperty<string>("Namespace", null);

                altCulture = locale == "-" ? CultureInfo.InvariantCulture : new CultureInfo(locale);
                Namespace2 = _namespace;
            }
        }




        /// <summary>
        /// Uses File, so it must follow readmetadata. The FileState then goes into the Document
        /// built in readDoc.
        /// </summary>
        private void buildFileState()
        {
            Log("Building FilState");
            this.FileState = new FileState(FilePath, File.CreatedBy, File.Created, File.SaveCount)
            {
                FileId = File.Id
            };
        }






        /// <summary>
        /// Copies the school entry's properties onto the instance's School, creating it only when
        /// missing. An existing School keeps its object and takes the node's Uid.
        /// </summary>
        private void readSchool()
        {
            Log();
            const string SCH = "https://schemas.exams.com/2022/relationships/school";

            var node = getNodeByFormat(SCH);
            if (node != null)
            {
                if (Instance.School == null)
                    Instance.School = new School(node.Uid);
                else
                    Instance.School.Uid = node.Uid;

                Instance.School.Name = node.GetProperty<string>("Name", null);
                Instance.School.PostCode = node.GetProperty<string>("PostCode", null);
                Instance.School.Website = node.GetProperty<string>("Website", null);
                Instance.School.State = node.GetProperty<string>("State", null);
                Instance.School.Town = node.GetProperty<string>("Town", null);
                Instance.School.Address = node.GetProperty<string>("Address", null);
                Instance.School.ShortName = node.GetProperty<string>("ShortName", null);
                Instance.School.Slogan = node.GetProperty<string>("Slogan", null);

                // Phones and Emails are comma-separated lists; split parts are not trimmed, so "a,
                // b" adds "a" and " b".
                string phonesStr = node.GetProperty<string>("Phones", string.Empty);
                string emailStr = node.GetProperty<string>("Emails", string.Empty);

                if (!string.IsNullOrWhiteSpace(phonesStr))
                    phonesStr.Split(',').ToList().ForEach(x => Instance.School.Phones.Add(x));

                if (!string.IsNullOrWhiteSpace(emailStr))
                    emailStr.Split(',').ToList().ForEach(x => Instance.School.Emails.Add(x));

                // L1 names come from the Namespace2 properties only for bilingual files; otherwise
                // the L1 fields are left untouched.
                if (IsBilingual)
                {
                    Instance.School.NameL1    = GetL1<string>(node, "Name", string.Empty);
                    Instance.School.ShortNameL1 = GetL1<string>(node, "ShortName", string.Empty);
                    Instance.School.TownL1    = GetL1<string>(node, "Town", string.Empty);
                    Instance.School.StateL1 = GetL1<string>(node, "State", string.Empty);
                    Instance.School.AddressL1 = GetL1<string>(node, "Address", string.Empty);
                    Instance.School.SloganL1  = GetL1<string>(node, "Slogan", string.Empty);
                }
                   
            }
            else
            {
                Instance.School.Uid = Guid.NewGuid().ToString("D");
            }
        }

        /// <summary>
        /// Each child references one student and one session. Both tables must already be filled,
        /// and an unknown reference makes the dictionary lookup throw.
        /// </summary>
        private void readExcludedStudents()
        {
            Log();
            const string EXCLUDED = "https://schemas.exams.com/2022/relationships/students.exclusions";

            var parentNode = getNodeByFormat(EXCLUDED);

            if (parentNode == null) return;

            foreach (var node in parentNode.Children)
            {
                var student = GetByRef(_students, node.GetProperty<string>("Student", null));
                var session = GetByRef(_sessions, node.GetProperty<string>("Session", null));

                session.Exclude(student);
            }
        }

        /// <summary>
        /// Every Relationship element maps its Format attribute to its Target entry. A Format that
        /// appears twice makes Dictionary.Add throw.
        /// </summary>
        private void readRelationships()
        {
            Log("Extracting relationships.xml");
            using (var stream = zip.Fetch("/Relationships.xml"))
            {
                Log("Loading Relationships.xml");

                var doc = new XmlDocument();
                doc.Load(stream);

                var nodes = doc.GetElementsByTagName("Relationship");
                Log("Parsing relationships file");

                foreach (XmlElement node in nodes)
                {
                    var format = node.Attributes["Format"].Value;
                    var target = node.Attributes["Target"].Value;

                    _relationships.Add(format, target);
                }
            }
        }
        /// <summary>
        /// Missing SaveCount reads as 0 and IsReadOnly as false. Version is compared with "1.0" in
        /// readClass.
        /// </summary>
        private void readmetadata()
        {
            Log("Reading File metadata");

            const string META = @"https://schemas.exams.com/2022/relationships/file";
            var node = getNodeByFormat(META);

            File = new FileMetadata();

            File.Extension = node.GetProperty<string>("Extension", null);
            File.TextEncoding = node.GetProperty<string>("TextEncoding", null);

            File.Id = node.GetProperty<string>("Id", null);
            File.Path = node.GetProperty<string>("Path", null);

            File.Created = node.GetProperty<DateTime>("Created");
            File.CreatedBy = node.GetProperty<string>("CreatedBy", string.Empty);

            File.LastModified = node.GetProperty<DateTime>("LastModified");
            File.LastModifiedBy = node.GetProperty<string>("LastModifiedBy", string.Empty);

            File.SaveCount = node.GetProperty<int>("SaveCount", 0);

            File.IsReadOnly = node.GetProperty<bool>("IsReadOnly", false);
            File.Version = node.GetProperty<string>("Version", null);
        }

        /// <summary>
        /// Returns def for single-language files, so the L1 fields get empty strings instead of
        /// values from a missing namespace.
        /// </summary>
        T GetL1<T>(Node node, string name, T def) where T : IConvertible
        {
            if (!IsBilingual) return def;

            return node.GetProperty<T>(name, def, Namespace2);
        }

        /// <summary>
        /// The Document gets the entry's Id, the FileState and altCulture. A missing Id is logged
        /// but does not stop the read.
        /// </summary>
        private void readDoc()
        {
            Log();
            var doc = @"https://schemas.exams.com/2022/relationships/document";
            var node = getNodeByFormat(doc);

            Document = new Document(node.GetProperty<string>("Id", null), FileState, altCulture);
            if (string.IsNullOrEmpty(Document.Id))
                AppLog.Log("Deserializer.readDoc", $"Document <<{Path.GetFileName(FilePath)}>> doesn't have an Id");

            // "Local" is preferred; "Locale" is used only when "Local" is absent.
            string lang = node.GetProperty<string>("Local", null);
            string locale = node.GetProperty<string>("Locale", null);
            Document.Language = lang ?? locale;
            // Every later GetL1 depends on this flag, so any L1 read placed before readDoc would
            // always get its default.
            IsBilingual = node.GetProperty<bool>("IsMultilingual", false);
        }

        /// <summary>
        /// Only the type "Instance.A1" is built. For any other type the method returns before
        /// Instance and Document.Instance are set. Defaults: ceiling 1, StartYear 0, EndYear 1,
        /// Tolerance 0.
        /// </summary>
        private void readInstance()
        {
            Log();
            const string INS = "https://schemas.exams.com/2022/relationships/instance";
            var node = getNodeByFormat(INS);

            InstanceBase instance = null;

            string type = node.GetProperty<string>("Type", null);
            string name = node.GetProperty<string>("Name", string.Empty);
            double ceiling = node.GetProperty<double>("Ceiling", 1);

            if (type == "Instance.A1")
                instance = new InstanceA1(node.Uid, name , ceiling);

            if (instance == null) return;

               instance.StartYear = node.GetProperty<int>("StartYear", 0);
               instance.EndYear = node.GetProperty<int>("EndYear", 1);
               instance.Tolerance = node.GetProperty<double>("Tolerance", 0);

            // A literal "-" and a missing value both give NaN for the session ceiling.
            if (node.GetProperty<string>("SessionCeiling", string.Empty) == "-") instance.SessionCeiling = double.NaN;
            else instance.SessionCeiling = node.GetProperty<double>("SessionCeiling", double.NaN);

            instance.ExamType    = node.GetProperty<string>("ExamType", null);
            instance.SessionType = node.GetProperty<string>("SessionType", null);
            instance.ModuleType  = node.GetProperty<string>("ModuleType", null);
            Instance = instance;

            // Here the namespace is passed directly instead of going through GetL1, with 1 as the
            // default for both L1 years.
            if (IsBilingual)
            {
                instance.NameL1   = node.GetProperty<string>("Name", string.Empty, Namespace2);
                instance.StartYearL1 = node.GetProperty<int>("StartYear", 1, Namespace2);
                instance.EndYearL1 = node.GetProperty<int>("EndYear", 1, Namespace2);
            }

            Document.Instance = Instance;
        }

  

        /// <summary>
        /// Builds a Student per "Student" child, registers it by Uid for later references and adds
        /// it to the instance. A repeated Uid makes Dictionary.Add throw.
        /// </summary>
        private void readStudents()
        {
            Log();
            const string STU = "https://schemas.exams.com/2022/relationships/students";
            var node = getNodeByFormat(STU);

            if (node == null) return;

            foreach (var snode in node.SelectNodes("Student").ToArray())
            {
                string name = snode.GetProperty<string>("FirstName", string.Empty);
                string lastname = snode.GetProperty<string>("LastName", string.Empty);
                // Sex is stored as its integer value, with 1 when absent.
                Sex sex = (Sex)snode.GetProperty<int>("Sex", 1);
                DateTime? birthdate = null;

                string birthdateStr = snode.GetProperty<string>("Birthdate", string.Empty);

                // A birthdate that fails to parse is logged and left null. A parse giving
                // default(DateTime) is also treated as no birthdate.
                if (!string.IsNullOrWhiteSpace(birthdateStr))
                {
                    try
                    {
                        birthdate = Formatter.ParseDate(birthdateStr);

                        if (birthdate == default(DateTime)) birthdate = null;
                    }
                    catch (Exception)
                    {

                        AppLog.Log("Error parsing datetime", $"Vale:{birthdateStr}");
                        birthdate = null;
                    }
                }

                Student student = new Student(snode.Uid, name, lastname, sex, birthdate);
                student.Phone = snode.GetProperty<string>("Phone", string.Empty);
                student.Email = snode.GetProperty<string>("Email", string.Empty);
                student.PlaceOfBirth = snode.GetProperty<string>("PlaceOfBirth", string.Empty);
                student.Id = snode.GetProperty<string>("Id", null);
                student.NationalId = snode.GetProperty<string>("NationalId", null);

                student.FirstNameL1 = GetL1<string>(snode, "FirstName", string.Empty);
                student.LastNameL1 = GetL1<string>(snode, "LastName", string.Empty);
                student.PlaceOfBirthL1 = GetL1<string>(snode, "PlaceOfBirth", string.Empty);

                _students.Add(student.Uid, student);
           
                Instance.Students.Add(student);
            }
        }

        /// <summary>
        /// Only the first "Teacher" child is read. With no teachers entry or no Teacher child, the
        /// instance gets an empty Teacher.
        /// </summary>
        private void readTeachers()
        {
            Log();
            const string TEAs = "https://schemas.exams.com/2022/relationships/teachers";

            var node = getNodeByFormat(TEAs);

            if (node == null)
            {
                Instance.Teacher = new Teacher();
                return;
            }

            var taNodes = node.SelectNodes("Teacher");
            if (taNodes.Count() > 0)
            {
                var taNode = taNodes.ElementAt(0);

                string name = taNode.GetProperty<string>("FirstName", string.Empty);
                string lastname = taNode.GetProperty<string>("LastName", string.Empty);

                Instance.Teacher = new Teacher(taNode.Uid, name, lastname);
                Instance.Teacher.Sex = (Sex)taNode.GetProperty<int>("Sex", 1);
                Instance.Teacher.Phone = taNode.GetProperty<string>("Phone", null);
                Instance.Teacher.Email = taNode.GetProperty<string>("Email", null);
                Instance.Teacher.PlaceOfBirth = taNode.GetProperty<string>("PlaceOfBirth", null);
                // Birthdate is read only when present, so an absent one keeps the Teacher's own
                // value.
                if (taNode.HasProperty("Birthdate"))
                    Instance.Teacher.Birthdate = taNode.GetProperty<DateTime>("Birthdate");

                Instance.Teacher.FirstNameL1 = GetL1<string>(taNode, "FirstName", string.Empty);
                Instance.Teacher.LastNameL1 = GetL1<string>(taNode, "LastName", string.Empty);
                Instance.Teacher.PlaceOfBirthL1 = GetL1<string>(taNode, "PlaceOfBirth", string.Empty);
            }
            else
            {
                Instance.Teacher = new Teacher();
            }
        }

        /// <summary>
        /// Only "Session.A1" children become sessions; other types are skipped. Each one is
        /// registered for the exclusion and exam references.
        /// </summary>
        private void readSessions()
        {
            Log();
            const string SES = "https://schemas.exams.com/2022/relationships/sessions";

            var parent = getNodeByFormat(SES);
            var nodes = parent?.SelectNodes("Session");

            if (parent == null) return;

            foreach (var node in nodes)
            {
                string type = node.GetProperty<string>("Type", null);
                string name = node.GetProperty<string>("Name", string.Empty);

                if (type == "Session.A1")
                {
                    var session = new SessionA1(node.Uid, Instance as InstanceA1, name);

                    // Dates are parsed only when their text is non-empty, so missing dates keep
                    // the session's own values.
                    if (!string.IsNullOrEmpty(node.GetProperty<string>("StartDate", string.Empty)))
                        session.StartDate = node.GetProperty<DateTime>("StartDate");

                    if (!string.IsNullOrEmpty(node.GetProperty<string>("EndDate", string.Empty)))
                        session.EndDate = node.GetProperty<DateTime>("EndDate");

                    session.NameL1 = GetL1<string>(node, "Name", string.Empty);

                    _sessions.Add(session.Uid, session);
                    Instance.Sessions.Add(session);
                }
            }
        }

        /// <summary>
        /// For files of version "1.0" the class name was stored under "Grade", so it becomes Name
        /// and the grade is set to "-". Later versions store Name and Grade separately.
        /// </summary>
        private void readClass()
        {
            Log();
            const string CLA = "https://schemas.exams.com/2022/relationships/class";
            var node = getNodeByFormat(CLA);

            Class = Instance.Class;
            Class.Uid = node.Uid;
            
            if (File.Version == "1.0")
            {
                Class.Name = node.GetProperty<string>("Grade", string.Empty);
                Class.Grade = "-";
            }
            else
            {
                Class.Name = node.GetProperty<string>("Name", null);
                Class.Grade = node.GetProperty<string>("Grade", null);
            }
   
            Class.Section = node.GetProperty<string>("Section", null);
            Class.Series = node.GetProperty<string>("Series", null);

            // The L1 name follows the same version rule as the main name.
            if (File.Version == "1.0")
                Class.NameL1 = GetL1<string>(node, "Grade", string.Empty);

            else
                Class.NameL1 = GetL1<string>(node, "Name", string.Empty);

            Class.SectionL1 = GetL1<string>(node, "Section", string.Empty);
            Class.SeriesL1 = GetL1<string>(node, "Series", string.Empty);
        }

        /// <summary>
        /// Each exam references a session that readSessions registered. The first child whose type
        /// is not "Exam.A1" ends the whole loop, so later children are not read.
        /// </summary>
        private void readExams()
        {
            Log();
            const string EXS = "https://schemas.exams.com/2022/relationships/exams";

            var parentNode = getNodeByFormat(EXS);
            if (parentNode == null) return;

            foreach (var node in parentNode.Children)
            {
                string type = node.GetProperty<string>("Type", null);
                if (type != "Exam.A1")
                    return;

                var session = GetByRef(_sessions, node.GetProperty<string>("Session", null));
                var exam = new ExamA1(node.Uid, session, node.GetProperty<string>("Name", string.Empty), node.GetProperty<double>("Weight", 1));

                exam.NameL1 = GetL1<string>(node, "Name", string.Empty);
                _exams.Add(exam.Uid, exam);

                session.Exams.Add(exam);
            }
        }
        /// <summary>
        /// Only "Module.A1" children are built, with a ceiling of 1 when absent. A module gets a
        /// family only when its "Family" reference is non-empty.
        /// </summary>
        private void readModules()
        {
            Log();
            const string MOD = "https://schemas.exams.com/2022/relationships/modules";

            var node = getNodeByFormat(MOD);
            if (node == null) return;

            foreach (var cnode in node.Children)
            {
                string type = cnode.GetProperty<string>("Type", null);

                if (type == "Module.A1")
                {
                    double ceiling = cnode.GetProperty<double>("Ceiling", 1);
                    var module = new ModuleA1(cnode.Uid, Instance as InstanceA, cnode.GetProperty<string>("Name", string.Empty), ceiling);
                    module.NameL1 = GetL1<string>(cnode, "Name", string.Empty);

                    module.IsUnweighted = cnode.GetProperty<bool>("IsUnweighted", false);

                    // The family table must already be filled, which is why readModuleFamilies
                    // runs first.
                    if (!string.IsNullOrEmpty(cnode.GetProperty<string>("Family", null)))
                        module.Family = GetByRef(_moduleFamilies, cnode.GetProperty<string>("Family", null));

                    _modules.Add(module.Uid, module);
                    Instance.Cast<InstanceA1>().Modules.Add(module);
                }
            }
        }
        /// <summary>
        /// Each child becomes a ModuleFamily registered by Uid, so that readModules can resolve
        /// family references.
        /// </summary>
        private void readModuleFamilies()
        {
            Log();
            const string MOF = "https://schemas.exams.com/2022/relationships/module-families";

            var node = getNodeByFormat(MOF);
            if (node == null) return;

            foreach (var mnode in node.Children)
            {
                var modFam = new ModuleFamily(mnode.Uid, mnode.GetProperty<string>("Name", string.Empty));
                modFam.NameL1 = GetL1<string>(mnode, "Name", string.Empty);

                _moduleFamilies.Add(modFam.Uid, modFam);
                    Instance.Cast<InstanceA1>().ModuleFamilies.Add(modFam);
            }
        }
        /// <summary>
        /// Each child references a student and an exam. A "Supplement" child sets that student's
        /// supplement value (0 when absent) and reason on the exam; any other child sets the mark
        /// for a module as well.
        /// </summary>
        private void readEntries()
        {
            Log();
            const string ENT = "https://schemas.exams.com/2022/relationships/entries";

            var node = getNodeByFormat(ENT);
            if (node == null) return;

            foreach (var cnode in node.Children)
            {
                var student = GetByRef(_students, cnode.GetProperty<string>("Student", null));
                var exam = GetByRef(_exams, cnode.GetProperty<string>("Exam", null)) as ExamA1;
                if (cnode.Name == "Supplement")
                {
                    exam.Supplements[student].Value = cnode.GetProperty<double>("Value", 0);
                    exam.Supplements[student].Reason = cnode.GetProperty<string>("Reason", null);
                    continue;
                }
                var module = GetByRef(_modules, cnode.GetProperty<string>("Module", null));

                double? value = null;
                // A missing or empty Value gives null, "-" gives NaN, and anything else is parsed
                // as a double; for example "12.5" stores 12.5.
                if (!string.IsNullOrEmpty(cnode.GetProperty<string>("Value", null)))
                    if (cnode.GetProperty<string>("Value", null) == "-")
                        value = double.NaN;
                    else
                        value = cnode.GetProperty<double>("Value", 0);


                exam.GetEntry(student, module).Value = value;
            }
        }

        /// <summary>
        /// Drops the reference's first character and looks up the rest, so a reference "x42" finds
        /// Uid "42". An unknown key throws KeyNotFoundException.
        /// </summary>
        private T GetByRef<T>(Dictionary<string, T> list, string _ref) where T : IIdentifiable
            => list[_ref.Substring(1)];
      
        public Document Document { get;  set; }

        private string FilePath { get; }

        /// <summary>
        /// Starts from position 0 and reads the 56-byte header.
        /// </summary>
        private void readHeader()
        {
            Log();
            FileStream.Position = 0;

            header = new Header();
            // leaveOpen is true, so disposing the reader keeps FileStream open for readZip.
            using (var reader = new BinaryReader(this.FileStream, Encoding.UTF8, true))
            {
                header.Read(reader);
            }
        }
        /// <summary>
        /// Seeks to the content and wraps it so the zip sees only the header's range. For example,
        /// ContentStart 56 and ContentLength 1000 give offsets 56 and 1056.
        /// </summary>
        private void readZip()
        {
            Log();
            FileStream.Position = header.ContentStart;

            var newStream = new SubStream(FileStream, header.ContentStart, header.ContentStart + header.ContentLength);
            this.zip = Zip.Read(newStream);
        }

        /// <summary>
        /// Returns null when the format has no relationship or its target entry is absent from the
        /// package. Otherwise the target entry is parsed fresh on each call.
        /// </summary>
        Node getNodeByFormat(string format)
        {
            if (!_relationships.ContainsKey(format) || !zip.Exists(_relationships[format]))
                return null;

            return Node.Parse(zip.Fetch(_relationships[format]));
        }

        public bool IsApplicationFile { get; private set; }


        /// <summary>
        /// Whether the file contains both L0 (e.g English) and L1 (e.g French) 
        /// </summary>
        public bool IsBilingual { get; private set; }
        /// <summary>
        /// whether the file has been completely parsed
        /// </summary>
        public bool IsCompleted { get; private set; }
        /// <summary>
        /// Whether the version of the file can be read
        /// </summary>
        public bool IsReadableVersion { get; private set; }

        /// <summary>
        /// Only the first byte of each version counts: HVersion and FVersion must both start with
        /// 1. Header.Get writes {1,0,0,0} for both, which passes.
        /// </summary>
        private void CheckVersion()
        {
            Log();
            IsReadableVersion = header.HVersion[0] == 1 && header.FVersion[0] == 1;
        }
    }


    /// <summary>
    /// The binary prefix of a file: 4 magic bytes, header length, two 4-byte versions, 8 flag
    /// bytes, 16 reserved bytes, an 8-byte hash, content start and content length, 56 bytes in all.
    /// </summary>
    public class Header
    {
        /// <summary>
        /// On little-endian machines the bytes are reversed, so the integers are stored big-endian.
        /// Reading applies the same reversal, which restores the value.
        /// </summary>
        private int ResolveEndianess(int value)
        {
            if (!BitConverter.IsLittleEndian) return value;

            return BitConverter.ToInt32(BitConverter.GetBytes(value).AsEnumerable().Reverse().ToArray(), 0);
        }
        private long ResolveEndianess(long value)
        {
            if (!BitConverter.IsLittleEndian) return value;

            return BitConverter.ToInt64(BitConverter.GetBytes(value).AsEnumerable().Reverse().ToArray(), 0);
        }

        // Flags 1 to 7 of a byte are its bits 7 to 1, as files were always written; flag 0 is its bit 0.
        public bool GetFlag(int position)
        {
            // Position 17 gives byte 17/8 = 2 and bit (8 - 1) % 8 = 7; position 0 gives byte 0 and
            // bit 0.
            int byte_ = position / 8;
            int bit = (8 - (position % 8)) % 8;

            return ((Flags[byte_] >> bit) & 0x01) == 0x01;
        }
        /// <summary>
        /// Uses the same byte and bit mapping as GetFlag and only sets bits, never clears them.
        /// </summary>
        public void SetFlag(int position)
        {
            int byte_ = position / 8;
            int bit = (8 - (position % 8)) % 8;

            Flags[byte_] = (byte)(Flags[byte_] | (0x01 << bit));
        }

        #region Methods
        /// <summary>
        /// The hash must be exactly 8 bytes, matching what Read takes back; any other length
        /// throws. ContentStart 56 puts the content right after the header.
        /// </summary>
        public static Header Get(byte[] hash, int contentLength)
        {
            if (hash.Length != 8) throw new InvalidOperationException();

            var header = new Header()
            {
                Magic = new byte[] { 0xFF, (byte)'x', (byte)'m', (byte)'s' },

                HVersion = new byte[] { 1, 0, 0, 0 },
                FVersion = new byte[] { 1, 0, 0, 0 },

                Hash = hash,

                ContentStart = 56,
                ContentLength = contentLength
            };

            // Flag 0 sets bit 0 of byte 0, flag 17 sets bit 7 of byte 2, and flag 63 sets bit 1 of
            // byte 7.
            header.SetFlag(0);
            header.SetFlag(17);
            header.SetFlag(63);

            return header;
        }


        /// <summary>
        /// The field order and sizes must stay in step with Read. The integers pass through
        /// ResolveEndianess, while the byte arrays are written as they are.
        /// </summary>
        public void Write(BinaryWriter writer)
        {
            writer.Write(Magic);
            writer.Write(ResolveEndianess(HLength));

            writer.Write(HVersion);
            writer.Write(FVersion);

            writer.Write(Flags);

            writer.Write(Reserved);

            writer.Write(Hash);
            writer.Write(ResolveEndianess(ContentStart));
            writer.Write(ResolveEndianess(ContentLength));

        }
        /// <summary>
        /// Mirrors Write field by field. The stream must hold at least the 56 header bytes for the
        /// values to be complete.
        /// </summary>
        public void Read(BinaryReader reader)
        {
            Magic = reader.ReadBytes(4);
            HLength = ResolveEndianess(reader.ReadInt32());

            HVersion = reader.ReadBytes(4);
            FVersion = reader.ReadBytes(4);

            Flags = reader.ReadBytes(8);

            Reserved = reader.ReadBytes(16);
            Hash = reader.ReadBytes(8);
            ContentStart = ResolveEndianess(reader.ReadInt32());
            ContentLength = ResolveEndianess(reader.ReadInt32());
        }

        public Header()
        {
        }

        #endregion
        #region Stored

        public byte[] Magic { get; set; }
        public byte[] HVersion { get; set; }
        public byte[] FVersion { get; set; }
        public int HLength { get; set; }
        public byte[] Hash { get; set; }
        public int ContentStart { get; set; }
        public int ContentLength { get; set; }

        /// <summary>
        /// 8 bytes give flag positions 0 to 63.
        /// </summary>
        public byte[] Flags = new byte[8];
        public byte[] Reserved = new byte[16];

        #endregion

    }

 
    /// <summary>
    /// Groups the three kinds of metadata for one document.
    /// </summary>
    public class DocumentMetadata
    {
        public AppMetadata AppMetadata { get; set; }
        public FileMetadata FileMetadata { get; set; }
        public EnvironmentMetadata MachineMetadata { get; set; }
    }

    /// <summary>
    /// Carries the node name "Application", like "File" and "Environment" on the other metadata
    /// classes.
    /// </summary>
    [Node(NodeName = "Application")]
    public class AppMetadata
    {
        public string Branch { get; }
        public string Name { get; set; }
        public string Version { get; set; }
        public string Id { get; set; }
        public string Language { get; set; }
        public string UILanguage { get; set; }
        public string Edition { get; set; }

        /// <summary>
        /// Takes the languages from the current thread's culture and UI culture, with fixed
        /// edition, id and name.
        /// </summary>
        public static AppMetadata Get()
        {
            return new AppMetadata()
            {
                Version = Constants.APP_VERSION,
                Language = System.Threading.Thread.CurrentThread.CurrentCulture.ToString(),
                UILanguage = System.Threading.Thread.CurrentThread.CurrentUICulture.ToString(),
                Edition = "Personal",
                Id="---",
                Name="Exams"
            };
        }
    }

    [Node(NodeName = "File")]
    public class FileMetadata
    {
        public string Version { get; set; }

        public string Extension { get; set; }
        public string Path { get; set; }
        public string Id { get; set; }
        public int SaveCount { get; set; }
        public string TextEncoding { get; set; }

        public DateTime Created { get; set; }
        public string CreatedBy { get; set; }

        public DateTime LastModified { get; set; }
        public string LastModifiedBy { get; set; }

        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Describes a file written now by the current user as version "1.1"; Id, Path, creation
        /// fields and SaveCount are left to the caller.
        /// </summary>
        public static FileMetadata Get()
        {
            return new FileMetadata()
            {
                Version = "1.1",
                Extension = ".exams",
                TextEncoding = "utf-8",
                LastModifiedBy = Environment.UserName,
                IsReadOnly = false,
                LastModified = DateTime.Now
            };
        }
    }

    [Node(NodeName = "Environment")]
    public class EnvironmentMetadata
    {
        public string OperatingSystem { get; set; }
        public string Domain { get; set; }
        public string UserName { get; set; }
        public string Architecture { get; set; }


        /// <summary>
        /// Architecture is "64" or "32" according to the operating system, not the running process.
        /// </summary>
        public static EnvironmentMetadata Get()
        {
            return new EnvironmentMetadata()
            {
                Architecture = Environment.Is64BitOperatingSystem ? "64" : "32",
                UserName = Environment.UserName,
                Domain = Environment.UserDomainName,
                OperatingSystem = Environment.OSVersion.ToString()
            };
        }
    }
    /// <summary>
    /// Holds the node name given on the metadata classes above.
    /// </summary>
    class NodeAttribute : System.Attribute
    {
        public string NodeName { get; set; }
    }
}
