/*
 * Reads an archived class file from a zip stream into a new Document with one InstanceA1, its
 * students and its sessions. readInstance must run first, because it creates Instance and takes
 * sessionCount from level.xml. readStudents then fills _students, which ReadEntries uses to match
 * each score row to a student by id. The first session's modules are kept in _modules. Later
 * sessions are mapped onto those modules by name (a new name adds a module), so every session
 * shares one module list, and each session gets a single exam holding all of its scores.
 */
using Exams.Data;
using Exams.Packaging;
using Exams.Properties;
using Exams.Serialization;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Exams.Serialization
{
	class DeserializerV0 : IDeserializer
	{
		/// <summary>
		/// Keyed by each student's "_i" value so that score rows can find their student through the
		/// "o" property; a repeated id makes Dictionary.Add throw.
		/// </summary>
		private Dictionary<string, Student> _students = new Dictionary<string, Student>();
		string FrNs = "https://www.exams-namespaces/languages/fr";
		/// <summary>
		/// Bilingual is always true here, so every name, and the school year of the instance, is
		/// read a second time under FrNs into the L1 fields.
		/// </summary>
		bool Bilingual = true;

		/// <summary>
		/// Every family read from any session is kept here, so ReadModules can resolve a module's
		/// "family" id to an object.
		/// </summary>
		Dictionary<string, ModuleFamily> _families = new Dictionary<string, ModuleFamily>();
		/// <summary>
		/// Holds the first session's modules and those a later session adds; GetOriginalModule
		/// searches it by name for the later sessions.
		/// </summary>
		Dictionary<string, ModuleA1> _modules = new Dictionary<string, ModuleA1>();

		string location;
		InstanceA1 Instance;
		Zip zip;
		/// <summary>
		/// Child count of the "sessions" node in level.xml; readSessions opens this many numbered
		/// session files.
		/// </summary>
		int sessionCount;

		public Document Document;

		/// <summary>
		/// All reading happens in the constructor, so any parse error is thrown out of it and
		/// IsCompleted is set only after init has returned.
		/// </summary>
		public DeserializerV0(FileStream stream)
		{
			zip = Zip.Read(stream);
			location = stream.Name;
			IsReadableVersion = true;

			init();

			IsCompleted = true;
		}

		private string GetId(Node node) => node.GetProperty<string>("_i", null);

		private void init()
		{
			string guid = Guid.NewGuid().ToString("D");
			var fileState = new FileState() { IsFromFile = true, FilePath = location };

			// The document gets a fresh GUID and a fixed fr-fr culture; neither is read from the
			// archive.
			Document = new Document(guid, fileState, new CultureInfo("fr-fr"));

			readInstance();
			Document.Instance = Instance;
			readStudents();
			readSessions();
		}

		private void readStudents()
		{
			var node = GetNode("/_doc/people.xml");

			if (node != null)
			{
				// Students sit one level down, as the children of the first child of the
				// people.xml root.
				foreach (var item in node.Children[0].Children)
				{
					var person = readStudent(item);
					Instance.Students.Add(person);
					_students.Add(person.Uid, person);
				}
			}
		}

		private void readSessions()
		{
			// With sessionCount 3 this reads Session0.xml, Session1.xml and Session2.xml, and only
			// index 0 is flagged as first; the invariant culture keeps the index in plain digits.
			for (int i = 0; i < sessionCount; i++)
				ReadSession(GetNode($"/_doc/Sessions/Session{i.ToString(CultureInfo.InvariantCulture)}.xml"), i == 0);
		}

		private void ReadSession(Node node, bool isFirst)
		{
			var session = new SessionA1(GetId(node), Instance, node.GetProperty("name", string.Empty));
			var exam = new ExamA1(session, session.Name, 1);
			session.Exams.Add(exam);
			Instance.Sessions.Add(session);

			var families = ReadFamilies(node.SelectOne("modules_families"));
			var modules = ReadModules(node.SelectOne("modules"));
			var entries = ReadEntries(node.SelectOne("data"));

			// Only the first session adds families and modules to the instance; a later session
			// swaps each of its modules for the first session's module of the same name and keeps
			// its own file order, so modules[i] still matches column i of every score row; a module
			// whose name has no match joins the instance first, so its scores are kept.
			if (isFirst)
			{
				families.ForEach(x => Instance.ModuleFamilies.Add(x));
				modules.ForEach(x => { Instance.Modules.Add(x); _modules.Add(x.Uid, x); });
			}
			else
			{
				modules.Where(x => GetOriginalModule(x.Name) == null).ToList().ForEach(x => { Instance.Modules.Add(x); _modules.Add(x.Uid, x); });
				modules = modules.Select(x => GetOriginalModule(x.Name)).ToList();
			}


			foreach (var student in entries.Keys)
			{
				for (int i = 0; i < modules.Count; i++)
				{
					// Scores are matched to modules by position, so a row with fewer values than
					// modules throws IndexOutOfRangeException.
					exam.GetEntry(student, modules[i]).Value = entries[student][i];
				}
			}
		}

		private List<ModuleFamily> ReadFamilies(Node node)
		{
			var families = new List<ModuleFamily>();

			foreach (var item in node.Children)
			{
				var family = new ModuleFamily(GetId(item), item.GetProperty("name", string.Empty));
				if (Bilingual)
				{
					family.NameL1 = item.GetProperty("name", string.Empty, FrNs);
				}

				families.Add(family);
				_families.Add(family.Uid, family);
			}

			return families;
		}

		private List<ModuleA1> ReadModules(Node node)
		{
			var modules = new List<ModuleA1>();

			foreach (var item in node.Children)
			{
				// The ceiling comes from "ceil" and is 1 when that property is absent.
				var module = new ModuleA1(GetId(item), Instance, item.GetProperty("name", string.Empty), item.GetProperty<double>("ceil", 1d));

				var weightFlag = item.GetProperty("_f", -1);
				var family = item.GetProperty<string>("family", null);

				// A module is marked unweighted only when "_f" is absent; any value present leaves
				// the module's default.
				if (weightFlag == -1)
					module.IsUnweighted = true;

				if (Bilingual)
				{
					module.NameL1 = item.GetProperty("name", string.Empty, FrNs);
				}

				modules.Add(module);
				// A missing or empty "family" gives no family; any other id must already be in
				// _families, which is why ReadSession reads families before modules.
				module.Family = string.IsNullOrEmpty(family) ? null : _families[family];

			}

			return modules;
		}

		private Dictionary<Student, double?[]> ReadEntries(Node node)
		{
			var entries = new Dictionary<Student, double?[]>();

			foreach (var child in node.Children)
			{
				var id = child.GetProperty<string>("o", null);
				// "sc" is a comma-separated row in invariant format where "N" stands for no score,
				// e.g. "12.5,N,8" gives [12.5, null, 8].
				var scores = child.GetProperty("sc", string.Empty).Split(',').ToList()
					.Select(x => x == "N" ? (double?)null : double.Parse(x, CultureInfo.InvariantCulture)).ToArray();

				entries.Add(_students[id], scores);
			}
			return entries;
		}

		private void readInstance()
		{
			var node = GetNode("/_doc/level.xml");
			// The instance's ceiling defaults to 0 when "ceil" is absent, unlike a module's, which
			// defaults to 1.
			var instance = Instance = new InstanceA1(Guid.NewGuid().ToString("D"),
				node.GetProperty<string>("name", string.Empty), node.GetProperty<double>("ceil", 0d));

			Instance.School = new Data.School();
			Instance.Class.Uid = Guid.NewGuid().ToString("D");
			Instance.Class.Name = node.GetProperty<string>("name", string.Empty);
			Instance.Teacher = new Teacher();

			sessionCount = node.SelectOne("sessions").Children.Count;
			int[] scholarYear = GetScholarYear(node, false);
			instance.Class.Name = instance.Name;
			if (scholarYear != null)
			{
				instance.StartYear = scholarYear[0];
				instance.EndYear = scholarYear[1];
			}
			if (Bilingual)
			{
				instance.NameL1 = node.GetProperty("name", string.Empty, FrNs);

			}

			scholarYear = GetScholarYear(node, true);
			if (Bilingual)
			{
				scholarYear = GetScholarYear(node, true);
				if (scholarYear != null)
				{
					instance.StartYearL1 = scholarYear[0];
					instance.EndYearL1 = scholarYear[1];
				}
			}
		}

		/// <summary>
		/// Compares trimmed names and ignores case; the first match wins and null is returned when
		/// nothing matches.
		/// </summary>
		private ModuleA1 GetOriginalModule(string name) => _modules.Values.FirstOrDefault(x => string.Compare(name.Trim(), x.Name.Trim(), true) == 0);

		/// <summary>
		/// "sy" must split on '-' into exactly two integers, which are returned in ascending order,
		/// so "7-3" gives [3, 7]; any other shape gives null and a non-numeric part throws
		/// FormatException.
		/// </summary>
		private int[] GetScholarYear(Node node, bool isLocal)
		{
			var v = node.GetProperty<string>("sy", string.Empty, isLocal ? FrNs : null);
			if (!string.IsNullOrEmpty(v))
			{
				string[] parts = v.Split('-');
				if (parts.Length == 2)
				{
					return parts.Select(x => int.Parse(x, CultureInfo.InvariantCulture)).OrderBy(x => x).ToArray();
				}
			}

			return null;
		}

		private Student readStudent(Node node)
		{
			string first = node.GetProperty<string>("firstname", string.Empty);
			string last = node.GetProperty<string>("lastname", string.Empty);
			// A missing sex, or the value 2, gives Male; any other value gives Female.
			var sex = node.GetProperty<int>("sex", 2) == 2 ? Sex.Male : Sex.Female;

			var person = new Student(GetId(node), first, last, sex, null);
			if (Bilingual)
			{
				person.FirstNameL1 = node.GetProperty<string>("firstname", string.Empty, FrNs);
				person.LastNameL1 = node.GetProperty<string>("lastname", string.Empty, FrNs);

			}
			return person;
		}


		public bool IsCompleted { get; }

		public bool IsReadableVersion { get; }

		private Node GetNode(string path)
		{
			// Returns null when the path is not in the archive; readStudents allows for that.
			var stream = zip.Fetch(path);
			if (stream == null)
				return null;
			return Node.Parse(stream);
		}
	}
}
