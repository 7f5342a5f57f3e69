/*
 * Writes a Document to disk as an in-memory zip package prefixed by a header that carries the
 * package length. Serialize opens the target file, and serializeToZip runs the part writers in a
 * fixed order. Each writer builds a Node tree and passes it to saveToFile, which records a
 * Relationship and pushes the serialized XML into the shared _zip. Bilingual documents also get
 * localized property variants under the Namespace set up by setNamespace. The file identity is
 * written back into Document.FileState at the end, and serializeMetadata reads it on a later save.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Linq;
using Exams.Data;

namespace Exams.Serialization
{
	internal class SerializerV1_1
	{
		/// <summary>
		/// One package part, recorded each time saveToFile runs and written out by
		/// serializeRelationship.
		/// </summary>
		class Relationship { 
			/// <summary>
			/// Static, so it is shared by every instance: numbering runs on across serializer
			/// instances and successive saves instead of restarting at r0 for each file.
			/// </summary>
			public static int RelIndex = 0;
			public Relationship() { 
				Id = $"r{RelIndex++}";
			}
			internal string Id { get; set; }
			internal string Target { get; set; }
			/// <summary>
			/// 关系的格式（名称空间）
			/// </summary>
			internal string Namespace { get; set; }
		}
		/// <summary>
		/// Filled in call order by saveToFile; serializeRelationship reads it, so it must run after
		/// every other part is saved.
		/// </summary>
		List<Relationship> relations = new List<Relationship>();

		/// <summary>
		/// Stays null for monolingual documents; pushToZip then passes no prefix map, and the
		/// bilingual branches never read it.
		/// </summary>
		private Namespace Namespace;

		/// <summary>
		/// 序列化
		/// </summary>
		/// <param name="document">文件文档</param>
		public SerializerV1_1(Document document) 
		{
			Document = document;
		}

		/// <summary>
		/// 获取引用
		/// </summary>
		/// <param name="item">对象</param>
		private string Ref(IIdentifiable item) { 
			return $"@{item.Uid}";
		}

		/// <summary>
		/// 文件文档
		/// </summary>
		public Document Document { get; set; }

		/// <summary>
		/// 文件路径
		/// </summary>
		public string FilePath { get; private set; }

		/// <summary>
		/// 文件实例
		/// </summary>
		public InstanceA Instance => Document.Instance as InstanceA;

		/// <summary>
		/// 是否是双语的
		/// </summary>
		private bool Bilingual => Document.IsMultilingual;

		/// <summary>
		/// 文件流
		/// </summary>
		FileStream Stream;

		/// <summary>
		/// 压缩
		/// </summary>
		Packaging.Zip _zip;

		/// <summary>
		/// 文件描述
		/// </summary>
		FileMetadata file;

		/// <summary>
		/// 序列化
		/// </summary>
		/// <param name="filePath">文件路径</param>
		public void Serialize(string filePath)
		{
			FilePath = filePath;
			// Truncate needs an existing file, so OpenOrCreate is used only for a new path.
			var mode = FileMode.OpenOrCreate;
			if (File.Exists(filePath))
				mode = FileMode.Truncate;
			Stream = new FileStream(FilePath, mode, FileAccess.ReadWrite);
			// The whole package is built in memory first, because the header written ahead of it
			// needs its final length.
			using(Stream)
			using (MemoryStream zipContent = new MemoryStream())
			{
				// The zip is also stored in _zip so pushToZip can reach it; it is valid only
				// inside this block.
				using (Packaging.Zip zip = _zip = Packaging.Zip.Open(zipContent)) {
					serializeToZip();
				}

				// leaveOpen is true so disposing the writer does not close Stream, which is still
				// needed for the copy below.
				using (var output = new BinaryWriter(Stream, System.Text.Encoding.UTF8, true))
				{
					// The length is read after the zip's using block has ended, so it counts every
					// byte written to zipContent by then.
					Header.Get(new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 }, (int)zipContent.Length).Write(output);
				}
				// Writing left the position at the end; without the rewind CopyTo would copy
				// nothing.
				zipContent.Position = 0;
				zipContent.CopyTo(Stream);
			}
		}

		/// <summary>
		/// Order matters: setNamespace must precede every writer that reads Namespace.Url, metadata
		/// goes out before it and so carries no prefix map, and serializeRelationship must come
		/// after all other parts.
		/// </summary>
		void serializeToZip() {
			serializeMetadata();
			setNamespace();
			if (Bilingual) 
				serializeLocalization();
			serializeDocument();
			serializeInstance();
			serializeSchool();
			serializeClass();
			serializeStudents();
			serializeSessions();
			serializeExams();
			serializeModules();
			serializeModuleFamilies();
			SerializeEntries();
			serializeTeachers();
			serializeExcludedStudents();
			serializeRelationship();
			end();
		}

		/// <summary>
		/// 序列化学校内容
		/// </summary>
		void serializeSchool() {
			var node = new Node("School", Instance.School.Uid);
			node.SetProperty("Name", Instance.School.Name);
			node.SetProperty("ShortName", Instance.School.ShortName);
			// Multiple phones and emails collapse into one comma-separated attribute.
			node.SetProperty("Phones", string.Join(",", Instance.School.Phones));
			node.SetProperty("Emails", string.Join(",", Instance.School.Emails));
			node.SetProperty("Website", Instance.School.Website);
			node.SetProperty("PostCode", Instance.School.PostCode);
			node.SetProperty("Town", Instance.School.Town);
			node.SetProperty("State", Instance.School.State);
			node.SetProperty("Address", Instance.School.Address);
			node.SetProperty("Slogan", Instance.School.Slogan);
			if(Bilingual){
				// The same property name is set again under the localization namespace, so the
				// localized value sits beside the default one.
				node.SetProperty("Name", Instance.School.NameL1, Namespace.Url);
				node.SetProperty("ShortName", Instance.School.ShortNameL1, Namespace.Url);
				node.SetProperty("Town", Instance.School.TownL1, Namespace.Url);
				node.SetProperty("State", Instance.School.StateL1, Namespace.Url);
				node.SetProperty("Address", Instance.School.AddressL1, Namespace.Url);
				node.SetProperty("Slogan", Instance.School.SloganL1, Namespace.Url);
			}
			saveToFile(node,"/document/School.xml", "/school");
		}

		void setNamespace() {
			if (Bilingual)
				Namespace = new Namespace(Document.Current.AltLanguage.Trim('-') == "" ? "l1" : Document.Current.AltLanguage.ToLower().Replace("-",string.Empty),
					$"https://schemas.exams.example/2022/localization/{Document.Current.AltLanguage.ToLower()}");
		}

		/// <summary>
		/// 序列化本地化内容
		/// </summary>
		void serializeLocalization() {
			var node = new Node("Locales");
			var locale = node.AppendNormal("Locale");
			var code = Document.Current.AltLanguage.ToString().ToLower();
			locale.SetProperty("Code", code);
			locale.SetProperty("Namespace", Namespace.Url);
			saveToFile(node, "/document/Localization.xml", "/localization");
		}

		/// <summary>
		/// 通过语言代码获取本地化名称空间
		/// </summary>
		/// <param name="code">语言代码</param>
		/// <returns>名称空间</returns>
		string getLocalNamespace(string code) {
			// Null becomes empty and the code is lower-cased before matching, so "EN-US" yields a
			// namespace ending in "en-us" while "en" yields null; the pattern is unanchored, so it
			// also matches inside a longer string.
			code = (code ?? string.Empty).ToLower();
			return Regex.IsMatch(code, @"[a-z]+-[a-z]+") ? 
				$"https://schemas.exams.example/2022/localization/{code}" :
				null;
		}

		/// <summary>
		/// 结束操作
		/// </summary>
		void end() { 
			// Writing the file identity back lets the next save take the IsFromFile branch in
			// serializeMetadata and keep the same FileId, creation date and creator.
			Document.FileState.IsFromFile = true;
			Document.FileState.FileId = file.Id;
			Document.FileState.CreationDate = file.Created;
			Document.FileState.Creator = file.CreatedBy;
		}

		/// <summary>
		/// 序列化学生
		/// </summary>
		void serializeStudents() {
			var students = new Node("Students");
			foreach (var item in Instance.Students)
			{
				var node = students.AppendNormal("Student", item.Uid);
				node.SetProperty("FirstName", item.FirstName);
				node.SetProperty("LastName", item.LastName);
				// Sex is stored as its numeric enum value.
				node.SetProperty("Sex", (int)item.Sex);
				// Birthdate is omitted entirely when unknown rather than written empty.
				if (item.Birthdate.HasValue)
					node.SetProperty("Birthdate", Formatter.ToSerializedDate(item.Birthdate.Value));
				node.SetProperty("PlaceOfBirth", item.PlaceOfBirth);
				node.SetProperty("Id", item.Id);
				node.SetProperty("NationalId", item.NationalId);
				node.SetProperty("Phone", item.Phone);
				node.SetProperty("Email", item.Email);
				if (Bilingual) {
					node.SetProperty("FirstName", item.FirstNameL1, Namespace.Url);
					node.SetProperty("LastName", item.LastNameL1, Namespace.Url);
					node.SetProperty("PlaceOfBirth", item.PlaceOfBirthL1, Namespace.Url);
				}
			}
			saveToFile(students, "/document/Students.xml","/students");
		}
			
		/// <summary>
		/// 序列化教师
		/// </summary>
		void serializeTeachers() {
			var teachers = new Node("Teachers");
			// Only the instance's single teacher is written, wrapped in a Teachers list.
			var item = Instance.Teacher;
			var node = teachers.AppendNormal("Teacher", item.Uid);
			node.SetProperty("FirstName", item.FirstName);
			node.SetProperty("LastName", item.LastName);
			node.SetProperty("Sex", (int)item.Sex);
			if (item.Birthdate.HasValue)
				node.SetProperty("Birthdate", Formatter.ToSerializedDate(item.Birthdate.Value));
			node.SetProperty("PlaceOfBirth", item.PlaceOfBirth);
			node.SetProperty("Phone", item.Phone);
			node.SetProperty("Email", item.Email);
			if (Bilingual) {
				node.SetProperty("FirstName", item.FirstNameL1, Namespace.Url);
				node.SetProperty("LastName", item.LastNameL1, Namespace.Url);
				node.SetProperty("PlaceOfBirth", item.PlaceOfBirthL1, Namespace.Url);
			}
			saveToFile(teachers, "/document/Teachers.xml","/teachers");
		}

		/// <summary>
		/// 序列化排除的学生
		/// </summary>
		void serializeExcludedStudents() {
			var exclusions = new Node("Exclusions");
			foreach (var session in Instance.Sessions)
			{
				// A session with as many students as the instance is skipped without a membership
				// check; e.g. with 30 instance students and a session holding 28 of them, two
				// Exclusion nodes are added.
				if(session.Students.Count!=Instance.Students.Count){
					foreach (var item in Instance.Students)
					{
						if (!session.Students.Contains(item))
						{
							var node = exclusions.AppendNormal("Exclusion");
							node.SetProperty("Student", Ref(item));
							node.SetProperty("Session", Ref(session));
						}
					}
				}
			}
			// The part is saved only when at least one exclusion exists.
			if (exclusions.Children.Count > 0)
				saveToFile(exclusions, "/document/Students.Exclusions.xml", "/students.exclusions");
		}

		/// <summary>
		/// 序列化文档
		/// </summary>
		void serializeDocument() {
			var node = new Node("Document");
			node.SetProperty("Id", Document.Id);
			node.SetProperty("Instance", Ref(Instance));
			node.SetProperty("IsMultilingual", Document.IsMultilingual);
			node.SetProperty("Locale", Document.Language);
			var locales = new List<string>();
			// Blank languages become "-" so each slot in the list stays present, e.g. "fr-FR" with
			// a blank alternate gives "fr-FR,-".
			locales.Add(string.IsNullOrWhiteSpace(Document.Language) ? "-" : Document.Language);
			if (Document.IsMultilingual)
				locales.Add(string.IsNullOrWhiteSpace(Document.AltLanguage) ? "-" : Document.AltLanguage);
			node.SetProperty("Locales", string.Join(",", locales));
			saveToFile(node, "/document/Document.xml", "/document");
		}

		/// <summary>
		/// 序列化班级内容
		/// </summary>
		void serializeClass() {
			var node = new Node("Class", Instance.Class.Uid);
			node.SetProperty("Name", Instance.Class.Name);
			node.SetProperty("Grade", Instance.Class.Grade);
			node.SetProperty("Section", Instance.Class.Section);
			node.SetProperty("Series", Instance.Class.Series);
			if (Bilingual) {
				node.SetProperty("Name", Instance.Class.NameL1, Namespace.Url);
				node.SetProperty("Section", Instance.Class.SectionL1, Namespace.Url);
				node.SetProperty("Series", Instance.Class.SeriesL1, Namespace.Url);
			}
			saveToFile(node,"/document/Class.xml", "/class");
		}

		/// <summary>
		/// 序列化实例
		/// </summary>
		void serializeInstance() {
			var node = new Node("Instance", Instance.Uid);
			node.SetProperty("Type", Instance.Type);
			node.SetProperty("SessionType", Instance.SessionType);
			node.SetProperty("ExamType", Instance.ExamType);
			node.SetProperty("ModuleType", Instance.ModuleType);
			node.SetProperty("Name", Instance.Name);
			node.SetProperty("Ceiling", Instance.Ceiling);
			// A NaN session ceiling is written as "-".
			if(double.IsNaN(Instance.SessionCeiling))
				node.SetProperty("SessionCeiling", "-");
			else
				node.SetProperty("SessionCeiling", Instance.SessionCeiling);
			node.SetProperty("Tolerance", Instance.Tolerance);
			node.SetProperty("StartYear", Instance.StartYear);
			node.SetProperty("EndYear", Instance.EndYear);
			node.SetProperty("Class", Ref(Instance.Class));
			if (Bilingual) {
				int startYear = Instance.StartYearL1;
				int endYear = Instance.EndYearL1;
				node.SetProperty("Name", Instance.NameL1, Namespace.Url);
				node.SetProperty("StartYear", startYear, Namespace.Url);
				node.SetProperty("EndYear", endYear, Namespace.Url);
			}
			saveToFile(node, "/document/Instance.xml", "/instance");
		}

		/// <summary>
		/// 序列化阶段
		/// </summary>
		void serializeSessions() {
			// Document.Instance is the same object as Instance, read without the InstanceA cast.
			var sessions = Document.Instance.Sessions;
			var root = new Node("Sessions");

			foreach (var session in sessions)
			{
				var node = root.AppendNormal("Session", session.Uid);
				node.SetProperty("Type", session.Type);
				node.SetProperty("ExamType", session.ExamType);
				node.SetProperty("ModuleType", session.ModuleType);
				node.SetProperty("Name", session.Name);
				// Missing dates are written as empty strings rather than omitted, unlike Birthdate
				// on students.
				if (session.StartDate.HasValue)
					node.SetProperty("StartDate", session.StartDate.Value, DateTimeSerializationKind.Date);
				else
					node.SetProperty("StartDate", string.Empty);
				if (session.EndDate.HasValue)
					node.SetProperty("EndDate", session.EndDate.Value, DateTimeSerializationKind.Date);
				else
					node.SetProperty("EndDate", string.Empty);
				if (Bilingual) 
					node.SetProperty("Name", session.NameL1, Namespace.Url);
			}
			// Sessions.xml is written only when at least one session exists.
			if(root.Children.Count>0)
				saveToFile(root, "/document/Sessions.xml", "/sessions");
		}

		/// <summary>
		/// 序列化考试
		/// </summary>
		void serializeExams() {
			// Exams from every session are flattened into one list; each keeps its session as a
			// reference, and the part is saved even when empty.
			var exams = Instance.Sessions.SelectMany(x=>x.Exams).ToList();
			var root = new Node("Exams");

			foreach (var exam in exams)
			{
				var node = root.AppendNormal("Exam", exam.Uid);
				node.SetProperty("Type", exam.Type);
				node.SetProperty("Name", exam.Name);
				node.SetProperty("Weight", exam.Weight);
				node.SetProperty("Session", Ref(exam.Session));
				if (Bilingual) 
					node.SetProperty("Name", exam.NameL1, Namespace.Url);
			}
			saveToFile(root, "/document/Exams.xml", "/exams");
		}

		/// <summary>
		/// 序列化模块
		/// </summary>
		void serializeModules() {
			var modules = new Node("Modules");

			// The foreach cast throws InvalidCastException if an item is not a ModuleBase.
			foreach (ModuleBase module in Instance.Modules)
			{
				var node = modules.AppendNormal("Module", module.Uid);
				node.SetProperty("Type", module.Type);
				node.SetProperty("Instance", Ref(Instance));
				node.SetProperty("Name", module.Name);
				node.SetProperty("Ceiling", module.Ceiling);
				node.SetProperty("IsUnweighted", module.IsUnweighted);
				// Family is referenced only when it belongs to this instance's families, so a
				// module pointing at some other family gets no Family attribute.
				if (module.Family!=null && Instance.ModuleFamilies.Contains(module.Family))
					node.SetProperty("Family", Ref(module.Family));
				if (Bilingual) 
					node.SetProperty("Name", module.NameL1, Namespace.Url);
			}
			if(modules.Children.Count>0)
				saveToFile(modules, "/document/Modules.xml", "/modules");
		}

		/// <summary>
		/// 序列化模块家族
		/// </summary>
		void serializeModuleFamilies() {
			var families = new Node("ModuleFamilies");

			foreach (ModuleFamily family in Instance.ModuleFamilies)
			{
				var node = families.AppendNormal("ModuleFamily", family.Uid);
				node.SetProperty("Instance", Ref(Instance));
				node.SetProperty("Name", family.Name);
				if (Bilingual) 
					node.SetProperty("Name", family.NameL1, Namespace.Url);
			}
			if(families.Children.Count>0)
				saveToFile(families, "/document/ModulesFamilies.xml", "/module-families");
		}

		/// <summary>
		/// 序列化关系
		/// </summary>
		void serializeRelationship() {
			var root = new Node("Relationships");
			// Its own Relationship is added by saveToFile only after this loop, so
			// Relationships.xml does not list itself.
			foreach (var item in relations)
			{
				var node = root.AppendNormal("Relationship");
				node.SetProperty("Format", item.Namespace);
				node.SetProperty("Target", item.Target);
				node.SetProperty("Id", item.Id);
			}
			saveToFile(root, "Relationships.xml","/relationships");
		}

		/// <summary>
		/// 序列化输入
		/// </summary>
		void SerializeEntries() {
			// One Entry per session, exam, session student and instance module; e.g. two sessions
			// with one exam each, 30 students and 5 modules give 300 entries.
			var entries = new Node("Entries");

			foreach (var session in Instance.Sessions)
			{
				foreach (ExamA exam in session.Exams)
				{
					foreach (var student in session.Students)
					{
						foreach (var module in Instance.Modules)
						{
							var item = exam.GetEntry(student, module);
							var node = entries.AppendNormal("Entry", item.Uid);
							node.SetProperty("Exam", Ref(exam));
							node.SetProperty("Student", Ref(student));
							node.SetProperty("Module", Ref(module));
							// A missing value leaves no Value attribute, and NaN is written as
							// "-", keeping "no mark" and "marked as absent" apart.
							if (item.Value.HasValue)
							{
								if (double.IsNaN(item.Value.Value))
									node.SetProperty("Value", "-");
								else
									node.SetProperty("Value", item.Value.Value);
							}
						}
						var supplement = exam.Supplements[student];
						// A Supplement is written only when it carries a nonzero value or a
						// reason, so default supplements produce no node.
						if (supplement.Value != 0 || !string.IsNullOrEmpty(supplement.Reason))
						{
							var node = entries.AppendNormal("Supplement");
							node.SetProperty("Exam", Ref(exam));
							node.SetProperty("Student", Ref(student));
							node.SetProperty("Value", supplement.Value);
							node.SetProperty("Reason", supplement.Reason);
						}
					}
				}
			}
			saveToFile(entries, "/document/Entries.xml", "/entries");
		}

		/// <summary>
		/// 序列化元数据
		/// </summary>
		void serializeMetadata() {
			file = FileMetadata.Get();
			// The Id set here is replaced in both branches below: a file loaded before keeps its
			// FileId, a new one gets a fresh GUID in "D" form (hyphenated hex).
			file.Id = Document.Id;
			file.Path = FilePath;
			if (Document.FileState.IsFromFile) {
				file.Id = Document.FileState.FileId;
				file.Created = Document.FileState.CreationDate;
				file.CreatedBy = Document.FileState.Creator;
			} else { 
				file.Id = Guid.NewGuid().ToString("D");
				// For a new file, creation date and creator are copied from the last-modified
				// values on the object returned by Get.
				file.CreatedBy = file.LastModifiedBy;
				file.Created = file.LastModified;
			}
			serializeMeta(file, "/file");
			var app = AppMetadata.Get();
			serializeMeta(app, "/application");
			var env = EnvironmentMetadata.Get();
			serializeMeta(env, "/environment");
		}

		/// <summary>
		/// 序列化元数据
		/// </summary>
		void serializeMeta(object obj, string format) {
			var type = obj.GetType();
			// The type must carry NodeAttribute; without it node is null and the next line throws.
			var node = (type.GetCustomAttribute(typeof(NodeAttribute)) as NodeAttribute);

			var root = new Node(node.NodeName);
			var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
			foreach (var prop in properties)
			{
				// Values that are null or not IConvertible are skipped, so such properties produce
				// no attribute.
				var value = prop.GetValue(obj) as IConvertible;
				// Only a plain bool is written as "1" or "0"; a bool? property fails this type
				// test and falls through as "True" or "False".
				if (prop.PropertyType == typeof(bool))
				{
					root.SetProperty(prop.Name, ((bool)prop.GetValue(obj) ? 1 : 0).ToString(CultureInfo.InvariantCulture));
				}
				else if (value != null) {
					if(value.GetType() == typeof(DateTime))
						root.SetProperty(prop.Name, ((DateTime)value).ToString("O", CultureInfo.InvariantCulture));
					else
						root.SetProperty(prop.Name, value.ToString(CultureInfo.InvariantCulture));
				}
			}
			saveToFile(root, $"/metadata/{node.NodeName}.xml", format);
		}

		/// <summary>
		/// 获取命名空间
		/// </summary>
		/// <param name="value">命名空间</param>
		/// <returns>完整的命名空间</returns>
		string getNs(string value) { 
			// The format is appended as is, e.g. "/school"; a null format adds nothing and leaves
			// the base URI.
			return $"https://schemas.exams.com/2022/relationships{value}";
		}

		/// <summary>
		/// 保存到文件
		/// </summary>
		/// <param name="node">节点</param>
		/// <param name="path">路径</param>
		void saveToFile(Node node, string path, string format = null)
		{
			// Every saved part gets a Relationship carrying its path and format namespace, which
			// serializeRelationship later writes out.
			relations.Add(new Relationship() { Namespace = getNs(format), Target = path });
			pushToZip(path, node);
		}

		/// <summary>
		/// 文件推入压缩包
		/// </summary>
		/// <param name="path">路径</param>
		/// <param name="node">节点</param>
		void pushToZip(string path, Node node) {
			// Each part is serialized into its own fresh stream before being added under its path.
			using (MemoryStream stream = new MemoryStream())
			{
				if (Namespace == null)
				{
					Node.Serialize(stream, node, null);
				}
				else {
					// For bilingual documents the localization URL is mapped to its prefix, so
					// localized attributes come out prefixed.
					Node.Serialize(stream, node, new Dictionary<string, string>() { 
							{Namespace.Url,Namespace.Prefix}
					});
				}
				_zip.Add(path, stream);
			}
		}
	}
}
