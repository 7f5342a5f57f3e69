/*
 * Static helpers behind the edit, delete, import, lock and download actions on the currently open
 * exam document and its class instance. Most methods build an InputForm, read the answers back
 * either by field position or through the InputFormItem handle each Add call returns, and, when
 * Result.IsValid, pack the new values into a property-name dictionary. That dictionary is run
 * through History.Execute as an EditCommand, DeletionCommand or CommandCollection. Import and add
 * paths instead change collections directly and set Viewer.Current.IsSaved to false. When
 * Document.Current.IsMultilingual, text fields get a second-language twin built with the cult
 * culture, whose value goes to the matching "L1" property.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

using Exams.Commands;
using Exams.Data;
using Exams.Helpers;
using Exams.Models;
using Exams.Properties;
using Exams.Rating;
using Exams.Serialization;
using Exams.Views;

namespace Exams
{
    /// <summary>
    /// Stateless apart from the cult property, which is recomputed on each access, and the fixed
    /// grade list and name limits at the bottom; every action reads Document.Current or
    /// Viewer.Current at call time.
    /// </summary>
    static class Misc
    {
        #region Editing School data

        /// <summary>
        /// Shows four phone slots filled in order from s.Phones, with empty text for slots past the
        /// stored count. Non-blank answers are collected in slot order and passed with s.Phones to
        /// an EditCollectionCommand wrapped in a CommandCollection. Entering numbers only in slots
        /// 1 and 3 therefore yields a two-item list with no gap.
        /// </summary>
        public static void EditSchoolPhones()
        {
            var s = Document.Current.Instance.School;
            var form = new InputForm(null);
            for (int i = 0; i < 4; i++)
            {
                string phone = string.Empty;
                // Guards the indexer, so a school with fewer than four stored numbers does not
                // index past the end.
                if (s.Phones.Count > i) phone = s.Phones[i];
                form.Add(Resources.Label_Telephone + " " + (i + 1), phone, FormInputType.PhoneId,null);
            }
            form.ShowDialog();
            if (form.Result.IsValid)
            {
                var phones = new List<string>();
                for (int i = 0; i < 4; i++)
                {
                    // Reading by position works because the four phone fields are the only items
                    // added to this form, in slot order.
                    var phone = form.Result.Get<string>(i);
                    // Blank and whitespace-only slots are skipped, which is how a user clears a
                    // number.
                    if (!string.IsNullOrWhiteSpace(phone)) phones.Add(phone);
                }
                History.Execute(
                    new CommandCollection(
                        new EditCollectionCommand<string>(s.Phones, phones)));
            }
        }

        /// <summary>
        /// Same flow as EditSchoolPhones, but with two slots using the Email input type and writing
        /// to s.Emails.
        /// </summary>
        public static void EditSchoolEmails()
        {
            var s = Document.Current.Instance.School;
            var form = new InputForm(null);
            for (int i = 0; i < 2; i++)
            {
                string phone = string.Empty;
                if (s.Emails.Count > i) phone = s.Emails[i];
                form.Add(Resources.Email + " " + (i + 1), phone, FormInputType.Email,null);
            }
            form.ShowDialog();
            if (form.Result.IsValid)
            {
                var mails = new List<string>();
                for (int i = 0; i < 2; i++)
                {
                    var phone = form.Result.Get<string>(i);
                    if (!string.IsNullOrWhiteSpace(phone)) mails.Add(phone);
                }
                History.Execute(
                    new CommandCollection(
                        new EditCollectionCommand<string>(s.Emails, mails)));
            }
        }

        #endregion

        /// <summary>
        /// Only acts on a modifiable session, and never removes a session's last exam: with fewer
        /// than two exams it shows a message instead. The single exam is wrapped in an array for
        /// DeletionCommand.
        /// </summary>
        internal static void Delete(ExamBase exam)
        {
            if (exam.Session.IsModifiable)
            {
                if (exam.Session.Exams.Count < 2)
                    MessageForm.Show(Resources.APP_NAME, Resources.Message_CanDeleteAllExams);
                else
                    History.Execute(
                        new DeletionCommand<ExamBase>(
                            exam.Session.Exams,
                            new ExamBase[] { exam }));
            }
        }

        /// <summary>
        /// Only ExamA instances in a modifiable session are handled; any other ExamBase type falls
        /// through without showing a form. Name has limits 1 and 255, weight has bounds 0 and 255.
        /// </summary>
        internal static void EditExam(ExamBase exam)
        {
            var ex1 = exam as ExamA;
            if (ex1 != null && ex1.Session.IsModifiable)
            {
                var form = new InputForm(Resources.Exams);
                // l1 stays null on a single-language document and is read back only under the same
                // IsMultilingual condition, so it is never dereferenced while null.
                InputFormItem l1 = null, iname;
                iname = form.AddText(Resources.Name, exam.Name, 1, 255);
                if (Document.Current.IsMultilingual)
                {
                    // Second language
                    l1 = form.AddText(Resources.Name, exam.NameL1, 1, 255, null, cult);
                }
                var w = form.AddDouble(Resources.Weight, exam.Weight, 0, 255);
                form.ShowDialog();
                if (form.Result.IsValid)
                {
                    // Keys are the property names EditCommand applies to the exam, so they must
                    // match ExamBase's property names exactly.
                    var prs = new Dictionary<string, object>();
                    prs.Add("Name",   form.Result.Get<string>(iname));
                    prs.Add("Weight", form.Result.Get<double>(w));
                    if (Document.Current.IsMultilingual)
                    {
                        prs.Add("NameL1", form.Result.Get<string>(l1));
                    }
                    History.Execute(new EditCommand<ExamBase>(exam, prs));
                }
            }
        }

        #region Modifying class (Instance)

        /// <summary>
        /// Returns the instance's students that the session does not contain. Equal counts are
        /// taken to mean every student is included, and an empty list is returned without scanning.
        /// With 30 instance students and 28 in the session, the Where pass returns the 2 left out.
        /// </summary>
        static List<Student> GetExcludedStudent(SessionBase session)
        {
            if (session.Students.Count == session.Instance.Students.Count) return new List<Student>();
            return session.Instance.Students.Where(x => !session.Students.Contains(x)).ToList();
        }

        /// <summary>
        /// Computes the excluded students, then, if the session is modifiable, lets the user pick
        /// among them. Each pick is passed to session.Include directly rather than through History.
        /// An empty candidate list shows a message and no picker.
        /// </summary>
        internal static void IncludeStudent(SessionBase session)
        {
            var slist = GetExcludedStudent(session);
            if (session.IsModifiable)
            {
                if (!slist.Any()) MessageForm.Show(string.Empty, "[There is no student to include]");
                else
                {
                    var picker = new StudentPicker(slist, true);
                    picker.ShowDialog();
                    if (picker.SelectedStudents != null)
                    {
                        // ToList snapshots the selection before Include runs on each student.
                        picker.SelectedStudents.ToList().ForEach(x => session.Include(x));
                    }
                }
            }
        }

        /// <summary>
        /// Offers the locale codes including the "-" neutral entry, labelled by
        /// GetLocaleDisplayNames. The current values are lowercased to match the lowercase codes,
        /// so "FR-FR" preselects "fr-fr". The second-language selector exists only on multilingual
        /// documents and is read at index 1. Both are assigned straight to Document.Current,
        /// outside History.
        /// </summary>
        internal static void EditDocumentLanguages()
        {
            if (!Document.Current.Instance.IsModifiable) return;
            var languages = GetLocaleCodes(true);
            var lc = GetLocaleDisplayNames(languages);
            var form = new InputForm(Resources.Language);
            form.AddSelection<string>(Resources.Language, languages, lc, Document.Current.Language == null ? null : Document.Current.Language.ToLower(),
                InputFormDisplay.ComboBox);
            if (Document.Current.IsMultilingual)
                form.AddSelection<string>(Resources.SecondLanguage, languages, lc, Document.Current.AltLanguage == null ? null : Document.Current.AltLanguage.ToLower(),
                    InputFormDisplay.ComboBox);
            form.ShowDialog();
            if (form.Result.IsValid)
            {
                Document.Current.Language = form.Result.Get<string>(0);
                if (Document.Current.IsMultilingual)
                    Document.Current.AltLanguage = form.Result.Get<string>(1);
            }
        }

        /// <summary>
        /// An expression-bodied property, so each read calls _getculture again and reflects the
        /// current AltLanguage.
        /// </summary>
        static CultureInfo cult => _getculture();
        /// <summary>
        /// Returns null when no second language is set or it is "-" (neutral); otherwise builds a
        /// CultureInfo from the code. The CultureInfo constructor throws CultureNotFoundException
        /// for a name it does not recognise.
        /// </summary>
        static CultureInfo _getculture()
        {
            var lang = Document.Current.AltLanguage;
            if (string.IsNullOrEmpty(lang) || lang == "-") return null;
            return new CultureInfo(lang);
        }

        /// <summary>
        /// Application-wide settings rather than document data. The UI locale is kept in
        /// InfoFactory.Root under "Locale", defaulting to "fr-fr", and read back at index 0 because
        /// it is the first item added. Auto-save interval is bounded 1 to 60 minutes. Interval is
        /// assigned before IsEnabled.
        /// </summary>
        internal static void EditAppOptions()
        {
            var form = new InputForm(Resources.Settings);
            var cult_codes = new string[] { "fr-fr", "ar-sa", "en-us" };
            var cult_nms = new string[] { Resources.FRENCH_NAME, Resources.ARABIC_NAME, Resources.ENGLISH_NAME };
            var locale = InfoFactory.Root.Get<string>("Locale", "fr-fr");
            form.AddSelection<string>(Resources.Language, cult_codes, cult_nms, locale, InputFormDisplay.List);
            var iautosave = form.AddCheckBox("Auto-save", AutoSaver.IsEnabled);
            var iinterval = form.AddDouble("Auto-save interval (minutes)", AutoSaver.Interval, 1, 60);
            form.ShowDialog();
            if (form.Result.IsValid)
            {
                // Save right after SetValue persists the locale choice immediately instead of
                // leaving it only in memory.
                InfoFactory.Root.SetValue("Locale", form.Result.Get<string>(0)); InfoFactory.Root.Save();
                AutoSaver.Interval = form.Result.Get<double>(iinterval);
                AutoSaver.IsEnabled = form.Result.Get<bool>(iautosave);
            }
        }

        /// <summary>
        /// For Town, State and Address, adds a primary field and, on multilingual documents, a
        /// second-language field right after it, all with limits 0 and 255 so each may be empty.
        /// Results are read through handles, so the interleaved optional fields do not shift any
        /// lookups. One EditCommand writes all three or six properties.
        /// </summary>
        public static void EditSchoolLocation()
        {
            var s = Document.Current.Instance.School;
            var ms = Document.Current.IsMultilingual;
            var form = new InputForm(null);
            var iadd = form.AddText(Resources.Town, s.Town, 0, 255);
            InputFormItem iadd2 = null;
            if (ms) iadd2 = form.AddText(Resources.Town, s.TownL1, 0, 255, null, cult);

            var iver = form.AddText(Resources.State, s.State, 0, 255);
            InputFormItem iver2 = null;
            if (ms) iver2 = form.AddText(Resources.State, s.StateL1, 0, 255, null, cult);

            var itow = form.AddText(Resources.Address, s.Address, 0, 255);
            InputFormItem itow2 = null;
            if (ms) itow2 = form.AddText(Resources.Address, s.AddressL1, 0, 255, null, cult);

            form.ShowDialog();
            if (form.Result.IsValid)
            {
                var prs = new Dictionary<string, object>
                {
                    { "Town", form.Result.Get<string>(iadd) },
                    { "State", form.Result.Get<string>(iver) },
                    { "Address", form.Result.Get<string>(itow) }
                };
                if (ms)
                {
                    prs.Add("TownL1", form.Result.Get<string>(iadd2));
                    prs.Add("StateL1", form.Result.Get<string>(iver2));
                    prs.Add("AddressL1", form.Result.Get<string>(itow2));
                }
                History.Execute(new EditCommand<School>(s, prs));
            }
        }

        /// <summary>
        /// Copies the chosen image file into a MemoryStream inside a using block, so the file
        /// handle is released before the edit runs. The stream itself becomes the school's "Logo"
        /// value. A null path, meaning no selection, does nothing.
        /// </summary>
        internal static void EditSchoolLogo()
        {
            var p = Helper.SelectImage();
            if (p != null)
            {
                var stream = new MemoryStream();
                using (var inStream = new FileStream(p, FileMode.Open))
                {
                    inStream.CopyTo(stream);
                }
                History.Execute(new EditCommand<School>(Document.Current.Instance.School, new Dictionary<string, object> { { "Logo", stream } }));
            }
        }

        /// <summary>
        /// Mirror of IncludeStudent: the picker lists the session's current students and each pick
        /// is passed to session.Exclude directly, outside History. An empty session shows a message
        /// instead.
        /// </summary>
        internal static void ExcludeStudent(SessionBase session)
        {
            if (session.IsModifiable)
            {
                if (!(session.Students.Any())) MessageForm.Show(string.Empty, "[There is no student to exclude]");
                else
                {
                    var picker = new StudentPicker(session.Students, true);
                    picker.ShowDialog();
                    if (picker.SelectedStudents != null)
                    {
                        picker.SelectedStudents.ToList().ForEach(x => session.Exclude(x));
                    }
                }
            }
        }


        /// <summary>
        /// Positions 0 and 1 match the order of the two AddAddress calls, phone first and email
        /// second.
        /// </summary>
        internal static void EditTeacherContactInfo()
        {
            if (!Document.Current.Instance.IsModifiable) return;

            var teacher = Document.Current.Instance.Teacher;

            var form = new InputForm(Resources.Contact);
            form.AddAddress(Resources.PhoneLine1, FormInputType.PhoneId, teacher.Phone);
            form.AddAddress(Resources.Email, FormInputType.Email, teacher.Email);
            form.ShowDialog();

            if (form.Result.IsValid)
            {
                var prs = new Dictionary<string, object>();
                prs.Add("Phone", form.Result.Get<string>(0));
                prs.Add("Email", form.Result.Get<string>(1));
                History.Execute(new EditCommand<Teacher>(teacher, prs));
            }
        }

        /// <summary>
        /// Names use limits 0 and NAME_MAX, so they may be left empty. The sex selector pairs the
        /// two Sex values with the labels "Male" and "Female" by array position. On multilingual
        /// documents each name also gets a second-language field read through its handle.
        /// </summary>
        internal static void EditTeacherIdInfo()
        {
            if (!Document.Current.Instance.IsModifiable) return;

            var teacher = Document.Current.Instance.Teacher;
            var ml = Document.Current.IsMultilingual;

            var form = new InputForm(Resources.Edit);
            InputFormItem ifirst2 = null, ilast2 = null;
            var ifirst = form.AddText(Resources.Name, teacher.FirstName, 0, NAME_MAX);
            if (ml) ifirst2 = form.AddText(Resources.Name, teacher.FirstNameL1, 0, NAME_MAX, null, cult);
            var ilast = form.AddText(Resources.LastName, teacher.LastName, 0, NAME_MAX);
            if (ml) ilast2 = form.AddText(Resources.LastName, teacher.LastNameL1, 0, NAME_MAX, null, cult);
            var isex = form.AddSelection("Sex", new[] { Sex.Male, Sex.Female }, new[] { "Male", "Female" }, teacher.Sex, InputFormDisplay.ComboBox);
            form.ShowDialog();

            if (form.Result.IsValid)
            {
                var prs = new Dictionary<string, object>();
                prs.Add("FirstName", form.Result.Get<string>(ifirst));
                prs.Add("LastName", form.Result.Get<string>(ilast));
                prs.Add("Sex", form.Result.Get<Sex>(isex));
                if (ml)
                {
                    prs.Add("FirstNameL1", form.Result.Get<string>(ifirst2));
                    prs.Add("LastNameL1", form.Result.Get<string>(ilast2));
                }
                History.Execute(new EditCommand<Teacher>(teacher, prs));
            }
        }

        /// <summary>
        /// Edits class grade, name and school year together. GradeIds serves as both values and
        /// labels of the grade combo. The school year is a Range whose Min and Max become StartYear
        /// and EndYear; multilingual documents get a second Range for the L1 years.
        /// </summary>
        public static void EditClass()
        {
            var inst = Document.Current.Instance;
            var form = new InputForm(inst.Name, true, inst.IsLocked,true);
            InputFormItem iname = null, iname2 = null, irange = null, irange2 = null;
            InputFormItem igrade = form.AddSelection<string>(Resources.Grade, GradeIds, GradeIds, inst.Class.Grade, InputFormDisplay.ComboBox);
            iname = form.AddText(Resources.Name, inst.Class.Name, 0, Int32.MaxValue);
            if (Document.Current.IsMultilingual)
            {
                iname2 = form.AddText(Resources.Name, inst.Class.NameL1, 0, Int32.MaxValue, null, cult);
            }
            irange = form.AddRange(Resources.SchoolYear, new Range(inst.StartYear, inst.EndYear));
            if (Document.Current.IsMultilingual)
            {
                irange2 = form.AddRange(Resources.SchoolYear, new Range(inst.StartYearL1, inst.EndYearL1), null, cult);
            }
            form.ShowDialog();
            if(form.Result.IsValid)
            {
                // Values are split by target: iprs holds the year fields that belong to the
                // instance, prs holds the fields of inst.Class. Both EditCommands go into one
                // CommandCollection passed to a single History.Execute call.
                var iprs = new Dictionary<string, object>();
                var prs = new Dictionary<string, object>();
                prs.Add("Name",     form.Result.Get<string>(iname));
                prs.Add("Grade",    form.Result.Get<string>(igrade));
                // Max is the later year and Min the earlier, so a range picked as Min 5, Max 6
                // gives StartYear 5 and EndYear 6.
                iprs.Add("EndYear",  form.Result.Get<Range>(irange).Max);
                iprs.Add("StartYear",form.Result.Get<Range>(irange).Min);
                if (Document.Current.IsMultilingual)
                {
                    iprs.Add("StartYearL1", form.Result.Get<Range>(irange2).Min);
                    iprs.Add("EndYearL1",   form.Result.Get<Range>(irange2).Max);
                    prs.Add("NameL1",       form.Result.Get<string>(iname2));
                }
                History.Execute(
                    new CommandCollection(
                        new EditCommand<InstanceBase>(inst, iprs),
                        new EditCommand<Class>(inst.Class, prs)));
            }
        }

        /// <summary>
        /// Renames a module family of a modifiable session; a null family does nothing. Result
        /// positions are 0 for the name and 1 for the L1 name, which is only added on multilingual
        /// documents.
        /// </summary>
        internal static void Edit(SessionBase session, ModuleFamily family)
        {
            if (session.IsModifiable && family != null)
            {
                var current = Viewer.Current.Instance;
                var form = new InputForm(Resources.Edit);
                // Case-insensitive uniqueness test against the session's families, treating null
                // input as empty. It passes when nothing matches or when the first match is the
                // family being edited, so keeping the same name passes. With families "Sciences"
                // and "Arts", renaming "Arts" to "sciences" fails because the first match is
                // "Sciences".
                bool checkname(object x)
                {
                    var f = session.ModuleFamilies.Where(y => y.Name.ToLower() == (x?? string.Empty).ToString().ToLower()); 
                    return !f.Any() || f.ElementAt(0) == family;
                };
                form.AddText(Resources.Name, family.Name, default(int), Int32.MaxValue, checkname);
                if (Document.Current.IsMultilingual)
                {
                    form.AddText(Resources.Name, family.NameL1, 0, Int32.MaxValue, null, cult);
                }
                form.ShowDialog();
                if (form.Result.IsValid)
                {
                    var prs = new Dictionary<string, object> { { "Name", form.Result.Get<string>(0) } };
                    if (Document.Current.IsMultilingual) prs.Add("NameL1", form.Result.Get<string>(1));
                    History.Execute(new EditCommand<ModuleFamily>(family, prs));
                }
            }
        }

        /// <summary>
        /// Same rename flow as the session overload, but the name check runs against the instance's
        /// ModuleFamilies.
        /// </summary>
        internal static void Edit(InstanceA instance, ModuleFamily family)
        {
            if (instance.IsModifiable && family != null)
            {
                var current = Viewer.Current.Instance;
                var form = new InputForm(Resources.Edit);
                bool checkname(object x)
                {
                    var f = instance.ModuleFamilies.Where(y => y.Name.ToLower() == (x ?? string.Empty).ToString().ToLower());
                    return !f.Any() || f.ElementAt(0) == family;
                };
                form.AddText(Resources.Name, family.Name, default(int), Int32.MaxValue, checkname);
                if (Document.Current.IsMultilingual)
                {
                    form.AddText(Resources.Name, family.NameL1, 0, Int32.MaxValue, null, cult);
                }
                form.ShowDialog();
                if (form.Result.IsValid)
                {
                    var prs = new Dictionary<string, object> { { "Name", form.Result.Get<string>(0) } };
                    if (Document.Current.IsMultilingual) prs.Add("NameL1", form.Result.Get<string>(1));
                    History.Execute(new EditCommand<ModuleFamily>(family, prs));
                }
            }
        }

        #endregion

        /// <summary>
        /// Builds the delete prompt from the family name between &lt;&lt; and &gt;&gt;, and passes
        /// the DeletionCommand on the session's ModuleFamilies to Forms.Confirm as the callback.
        /// </summary>
        internal static void Delete(SessionBase session, ModuleFamily f)
        {
            if (session.IsModifiable)
            {
                Forms.Confirm(Resources.Confirmation_delete + "<<" + f.Name + ">>", () =>
                {
                    History.Execute(new DeletionCommand<ModuleFamily>(session.ModuleFamilies, f));
                });
            }
        }

        /// <summary>
        /// Instance-level counterpart of the session overload, removing the family from
        /// instance.ModuleFamilies.
        /// </summary>
        internal static void Delete(InstanceA instance, ModuleFamily f)
        {
            if (instance.IsModifiable)
            {
                Forms.Confirm(Resources.Confirmation_delete + "<<" + f.Name + ">>", () =>
                {
                    History.Execute(new DeletionCommand<ModuleFamily>(instance.ModuleFamilies, f));
                });
            }
        }

        /// <summary>
        /// Refuses when no instance is open, the instance is locked, or any locked session includes
        /// the student, the last case with a message. Otherwise it asks to confirm with "#" in the
        /// message replaced by the student's full name. The result is done as it stands when
        /// Forms.Confirm returns, so it is true only if the deletion callback has already run by
        /// then.
        /// </summary>
        internal static bool Delete(Student student)
        {
            if (Viewer.Current.Instance == null) return false;
            if (Viewer.Current.Instance.IsLocked) return false;
            // A student who belongs to a locked session cannot be removed, because deleting them
            // would alter that session's data.
            var lockedSession = Viewer.Current.Instance.Sessions.Where(x => x.IsLocked && x.Includes(student)).Any();
            if (lockedSession)
            {
                Forms.Show(Resources.SessionLockedWithStudent);
                return false;
            }
            bool done = false;
            Forms.Confirm(Resources.delete_student_message.Replace("#", student.FullName), () =>
            {
                History.Execute(new DeletionCommand<Student>(Document.Current.Instance.Students, student));
                done = true;
            });
            return done;
        }

        /// <summary>
        /// Null input is ignored and a single student goes through the single-student overload with
        /// its own checks. Otherwise there are three outcomes: all selected students in locked
        /// sessions shows a message; some shows a warning and, on confirm, deletes only the others;
        /// none deletes all after confirmation. With 5 selected and 2 in locked sessions, the 3
        /// others are deleted. An empty selection gives 0 == 0 and takes the first branch.
        /// </summary>
        internal static void Delete(IEnumerable<Student> students)
        {
            if (students == null) return;
            if (students.Count() == 1) { Delete(students.ElementAt(0)); return; }
            if (Viewer.Current.Instance.IsLocked) return;
            var instance = Viewer.Current.Instance;
            // A deferred query, so Any and Count each re-evaluate it against the current sessions.
            var _lockedSS = students.Where(x => instance.Sessions.Any(y => y.IsLocked && y.Includes(x)));
            var _lockedSSC = _lockedSS.Any();
            if (_lockedSS.Count() == students.Count())
            {
                Forms.Show(Resources.AllStudentInLockedSessionMsg);
                return;
            }
            if (_lockedSSC)
            {
                Forms.Confirm(Resources.StudentsInLockedSessionMsg, () =>
                {
                    // Recomputed inside the callback, so the removable set reflects session locks
                    // at the moment of confirmation.
                    var removeable = students.Where(s => !instance.Sessions.Where(x => x.IsLocked && x.Includes(s)).Any());
                    if (removeable.Any())
                        History.Execute(new DeletionCommand<Student>(instance.Students, removeable.ToArray()));
                });
                return;
            }
            Forms.Confirm(Resources.DeleteStudentsConfirmation, () =>
            {
                History.Execute(new DeletionCommand<Student>(instance.Students, students.ToArray()));
            });
        }

        /// <summary>
        /// Clears the instance's sealed flag through History, but only when the instance is not
        /// locked.
        /// </summary>
        internal static void UnsealClass(InstanceBase instance)
        {
            if (!instance.IsLocked) History.Execute(new EditCommand<InstanceBase>(instance, new Dictionary<string, object> { { "IsSealed", false } }));
        }

        /// <summary>
        /// A class can be sealed only after all its sessions are sealed; any unsealed session shows
        /// a message and nothing changes. The seal itself also requires IsModifiable.
        /// </summary>
        internal static void SealClass(InstanceBase instance)
        {
            if (instance.Sessions.Any(x => !x.IsSealed))
                Forms.Show(Resources.CantSealClassWithUnsealSessions);
            else if (instance.IsModifiable) History.Execute(new EditCommand<InstanceBase>(instance, new Dictionary<string, object> { { "IsSealed", true } }));
        }

        /// <summary>
        /// Imports subjects and/or subject families from another document file. Both the current
        /// and the loaded document must hold an InstanceA1, otherwise it returns without notice.
        /// Checkbox 0 is subjects, 1 is families. Clones are added straight to the current
        /// instance's collections, outside History, so the document is then marked unsaved.
        /// </summary>
        internal static void BeginModulesImport()
        {
            var p = Helper.RequestFile();
            if (string.IsNullOrEmpty(p)) return;
            var result = FileSerializer.Deserialize(p, false);
            if (!result.IsSuccess)
            {
                Forms.Show(result.GetMessage());
                return;
            }
            var instance1 = Document.Current.Instance as InstanceA1;
            var instance2 = result.Document.Instance as InstanceA1;
            if (instance1 == null || instance2 == null) return;

            // Maps each source family to its clone so imported modules can be relinked to the
            // clone instead of a family from the other document.
            var madelinks = new Dictionary<ModuleFamily, ModuleFamily>();

            var form = new InputForm(string.Empty);
            form.AddCheckBox(Resources.Subjects);
            form.AddCheckBox(Resources.SubjectsFamilies);
            form.ShowDialog();

            if (!form.Result.IsValid) return;
            // Families are imported before modules so madelinks is filled by the time modules look
            // up their family.
            if (form.Result.Get<bool>(1)) //Import Families First
            {
                foreach (var family in instance2.ModuleFamilies)
                {
                    var fm = _cloneModuleFamily(family, result.Document, Document.Current);
                    madelinks.Add(family, fm);
                    instance1.ModuleFamilies.Add(fm);
                }
            }
            if (form.Result.Get<bool>(0))
            {
                foreach (var module in instance2.Modules)
                {
                    // The source module is cast to ModuleA for the clone helper, which reads its
                    // Name, Ceiling, IsUnweighted and NameL1.
                    var m = _cloneModule(module as ModuleA, result.Document, Document.Current);
                    // If the source module had no family, or families were not imported, the clone
                    // keeps whatever Family the ModuleA1 constructor gave it.
                    if (module.Family != null && madelinks.ContainsKey(module.Family))
                        m.Family = madelinks[module.Family];
                    instance1.Modules.Add(m);
                }
            }
            Viewer.Current.IsSaved = false;
        }

        /// <summary>
        /// Builds a new ModuleA1 owned by the destination instance with the source name, ceiling
        /// and unweighted flag. NameL1 is copied only when both documents are multilingual, since a
        /// second-language name has no place in a single-language document. The family is set by
        /// the caller.
        /// </summary>
        private static ModuleBase _cloneModule(ModuleA module, Document document, Document destDocument)
        {
            var m = new ModuleA1(destDocument.Instance as InstanceA, module.Name, module.Ceiling);
            m.IsUnweighted = module.IsUnweighted;
            if (document.IsMultilingual && destDocument.IsMultilingual)
            {
                m.NameL1 = module.NameL1;
            }
            return m;
        }

        /// <summary>
        /// Copies only the name, plus NameL1 when both documents are multilingual; the clone starts
        /// with no link to the source document.
        /// </summary>
        private static ModuleFamily _cloneModuleFamily(ModuleFamily sourceFamily, Document document, Document destDocument)
        {
            var fam = new ModuleFamily(sourceFamily.Name);
            if (document.IsMultilingual && destDocument.IsMultilingual)
            {
                fam.NameL1 = sourceFamily.NameL1;
            }
            return fam;
        }

        /// <summary>
        /// Exact, case-sensitive name match; returns the first session found or null.
        /// </summary>
        private static SessionBase FindSessionByName(InstanceBase instance, string name)
        {
            var sessions = instance.Sessions.Where(x => x.Name == name);
            if (sessions == null || sessions.Count() == 0) return null; else return sessions.ElementAt(0);
        }

        /// <summary>
        /// Needs an open viewer with a modifiable instance. The name must not match an existing
        /// session, case-sensitively, and must pass Helper.IsValidName; the second-language name
        /// only has a minimum of NAME_MIN. A SessionA1 is built when the instance's SessionType is
        /// "Session.A1". Each new session starts with one ExamA1 named after it, and both get the
        /// L1 name.
        /// </summary>
        public static void AddSession()
        {
            if (Viewer.Current == null || !Viewer.Current.Instance.IsModifiable) return;

            var current = Viewer.Current.Instance;

            var form = new InputForm(Resources.New_division);
            form.AddText(Resources.Name, string.Empty, NAME_MIN, Int32.MaxValue, x =>
            {
                return FindSessionByName(current, x as string) == null && (Helper.IsValidName(x as string));
            });
            if (Document.Current.IsMultilingual)
            {
                form.AddText(Resources.Name ?? string.Empty, string.Empty, NAME_MIN, Int32.MaxValue, null, cult);
            }
            form.ShowDialog();
            if (!form.Result.IsValid) return;

            // Index 0 is the primary name because it is the first field added; the L1 name, when
            // present, is index 1.
            var name = form.Result.Get<string>(0);
            SessionBase session = null;
            if (current.SessionType == "Session.A1")
            {
                session = new SessionA1(current as InstanceA, name);
            }
            ExamBase ex = new ExamA1(session, name,1);
            session.Exams.Add(ex); 
            if(Document.Current.IsMultilingual)
            {
                session.NameL1 = form.Result.Get<string>(1);
                ex.NameL1 = form.Result.Get<string>(1);
            }
            // Added directly to the collection, not through History, so IsSaved is cleared by hand
            // afterwards.
            current.Sessions.Add(session);
            Viewer.Current.IsSaved = false;
        }

        /// <summary>
        /// Copies students from another document file. The user picks passed students, failed
        /// students and whether to keep ids. A student has passed when their average is at least
        /// half the source ceiling: with ceiling 20 the threshold is 10, so 10 passes and 9.99
        /// fails. Choosing both copies every student of the source instance.
        /// </summary>
        internal static void BeginStudentImport(bool successOnly = false)
        {
            var p = Helper.RequestFile();
            if (p == null) return;
            var result = FileSerializer.Deserialize(p, false);
            bool fails, passes, ids, multi;
            // All flags start false, so cancelling the options dialog leaves passes and fails
            // false and the import stops at the check below.
            fails = passes = ids = false;
            if (!result.IsSuccess)
            {
                Forms.Show(result.GetMessage());
                return;
            }
            {
                var form1 = new InputForm(string.Empty);
                form1.AddCheckBox(Resources.Label_PassedStudents);
                form1.AddCheckBox(Resources.Label_FailedStudents);
                form1.AddCheckBox(Resources.Label_IncludeIds);
                form1.ShowDialog();
                if (form1.Result.IsValid)
                {
                    passes = form1.Result.Get<bool>(0);
                    fails = form1.Result.Get<bool>(1);
                    ids = form1.Result.Get<bool>(2);
                }
            }
            if (!(passes || fails)) return;
            // Second-language fields are copied only when both the source and the current document
            // are multilingual.
            multi = Document.Current.IsMultilingual && result.Document.IsMultilingual;
            IEnumerable<Student> students = null;
            // InstanceResult over the source instance supplies the per-student Averages used by
            // the pass/fail filters.
            var res = new InstanceResult(result.Document.Instance);
            if (passes && fails) students = result.Document.Instance.Students;
            else if (passes) students = res.Students
                                           .Where(x => res.Averages[x] >= res.Instance.Ceiling * .5)
                                           .ToArray();
            else if (fails) students = res.Students
                                          .Where(x => res.Averages[x] < res.Instance.Ceiling *.5)
                                          .ToArray();
            foreach (var student in students)
            {
                // Each import creates a new Student, so the current document does not share
                // objects with the loaded one. Id and NationalId are carried over only when the
                // ids option was checked.
                var copy = new Student(student.FirstName, student.LastName, student.Sex, student.Birthdate)
                {
                    PlaceOfBirth = student.PlaceOfBirth,
                    Email = student.Email,
                    Phone = student.Phone
                };
                if (ids)
                {
                    copy.Id = student.Id;
                    copy.NationalId = student.NationalId;
                }
                // Students are added directly, outside History, which is why the document is
                // marked unsaved at the end.
                Document.Current.Instance.Students.Add(copy);
                if (multi)
                {
                    copy.FirstNameL1 = student.FirstNameL1;
                    copy.LastNameL1 = student.LastNameL1;
                    copy.PlaceOfBirthL1 = student.PlaceOfBirthL1;
                }
            }
            Viewer.Current.IsSaved = false;
        }

        /// <summary>
        /// Does nothing while the owning instance is locked. A protected session needs its password
        /// (limits 0 and 16), and a wrong one shows PasswordNotCorrect; cancelling the dialog
        /// leaves the session as it was. A locked but unprotected session is unlocked with a null
        /// password.
        /// </summary>
        internal static void Unlock(SessionBase session)
        {
            if (session.Instance.IsLocked) return;
            if (session.IsProtected)
            {
                var form = new InputForm(Resources.EnterPassword);
                form.AddPasswordVerification(Resources.Password, 0, 16);
                form.ShowDialog();
                if (form.Result.IsValid)
                {
                    if (!session.Unlock(form.Result.Get<string>(0)))
                    {
                        MessageBox.Show(Resources.PasswordNotCorrect);
                        return;
                    }
                }
            }
            else if (session.IsLocked)
            {
                session.Unlock(null);
            }
        }

        /// <summary>
        /// Rejects null or unmodifiable sessions and never deletes an instance's last session,
        /// showing a message instead. The prompt includes the session name.
        /// </summary>
        internal static void Delete(SessionBase session)
        {
            if (session == null || !session.IsModifiable) return;
            if (session.Instance.Sessions.Count < 2) { Forms.Show(Resources.Message_CanDeleteAllSession); return; }
            Forms.Confirm(Resources.Confirmation_delete + " <<" + session.Name +">>", () =>
            {
                History.Execute(new DeletionCommand<SessionBase>(session.Instance.Sessions, session));
            });
        }

        /// <summary>
        /// The name check accepts the session's own name or any unused name that also passes
        /// Helper.IsValidName. The second-language name is checked only with IsValidName. Start and
        /// end dates are nullable and read through their handles.
        /// </summary>
        internal static void Edit(SessionBase session)
        {
            if (session == null || !session.IsModifiable) return;
            Predicate<object> checker = x =>
            {
                var ses = FindSessionByName(session.Instance, x as string);
                return (ses == session || ses == null) && Helper.IsValidName(x as string);
            };
            var form = new InputForm(session.Name);
            form.AddText(Resources.Name, session.Name, NAME_MIN, Int32.MaxValue, checker);
            if (Document.Current.IsMultilingual)
            {
                form.AddText(Resources.Name, session.NameL1, NAME_MIN, Int32.MaxValue, x =>
                {
                    return Helper.IsValidName(x as string);
                }, cult);
            }
            var dstart = form.AddDate("Start date", session.StartDate);
            var dend = form.AddDate("End date", session.EndDate);
            form.ShowDialog();
            if (form.Result.IsValid)
            {
                var prs = new Dictionary<string, object>();
                // Index 0 is the primary name and index 1 the L1 name on multilingual documents;
                // the dates use handles, so that extra field does not shift them.
                prs.Add("Name", form.Result.Get<string>(0));
                prs.Add("StartDate", form.Result.Get<DateTime?>(dstart));
                prs.Add("EndDate", form.Result.Get<DateTime?>(dend));
                
                if (Document.Current.IsMultilingual)
                {
                    prs.Add("NameL1", form.Result.Get<string>(1));
                }
                Execute(new EditCommand<SessionBase>(session, prs));
            }
        }

        /// <summary>
        /// Single entry point that forwards a command to History.Execute so it is recorded for
        /// undo.
        /// </summary>
        internal static void Execute(IHistoryCommand command)
        {
            History.Execute(command);
        }

        /// <summary>
        /// A protected instance needs its password (limits 1 and 16), and a wrong one shows
        /// PasswordNotCorrect; otherwise the instance is unlocked with a null password. Unlike the
        /// session overload, there is no separate IsLocked check first.
        /// </summary>
        internal static void Unlock(InstanceBase instance)
        {
            if (instance.IsProtected)
            {
                var form = new InputForm(Resources.EnterPassword);
                form.AddPasswordVerification(Resources.Password, 1, 16);
                form.ShowDialog();
                if (form.Result.IsValid)
                {
                    if (!instance.Unlock(form.Result.Get<string>(0)))
                    {
                        MessageBox.Show(Resources.PasswordNotCorrect);
                        return;
                    }
                }
            }
            else
            {
                instance.Unlock(null);
            }
        }

        /// <summary>
        /// Casts to SessionA1, so a session of another type reaches AddModule1Into as null and
        /// nothing is added.
        /// </summary>
        internal static void AddModuleInto(SessionBase session)
        {
            if (!session.IsModifiable) return;
            AddModule1Into(session as SessionA1);
        }

        internal static void AddModuleInto(InstanceA instance)
        {
            if (!instance.IsModifiable) return;
            AddModule1Into(instance);
        }

        /// <summary>
        /// Allows at most 40 modules per session; at the cap it shows a message. The form is
        /// non-modal (Show), and each valid result sent to Feed adds one ModuleA1 directly and
        /// marks the document unsaved. Results are read by position.
        /// </summary>
        private static void AddModule1Into(SessionBase session)
        {
            if (session == null || !session.IsModifiable) return;
            if (session.Modules.Count >= 40) Forms.Show(Resources.Modules_overflow_message);
            else
            {
                var current = session.Instance;
                // Shifts positions when the L1 name field is present. Single-language: name 0,
                // ceiling 1, family 2, unweighted 3. Multilingual: L1 name 1, then ceiling 2,
                // family 3, unweighted 4.
                var pos = Document.Current.IsMultilingual ? 1 : 0;
                // Input is trimmed, with null treated as empty, before the case-sensitive lookup,
                // so " Math " collides with an existing "Math".
                Predicate<object> checkexists = x => FindModuleByName(current, ((string)(x) ?? string.Empty).Trim()) == null;
                var form = new InputForm(Resources.New_module, false, false, true);
                form.AddText(Resources.Name, string.Empty, NAME_MIN, Int32.MaxValue, checkexists);
                if (Document.Current.IsMultilingual)
                    form.AddText(Resources.Name, string.Empty, NAME_MIN, Int32.MaxValue, checkexists, cult);
                form.AddDouble(Resources.Ceil, 20, 0, Int32.MaxValue);
                form.AddSelection(Resources.Family, session.ModuleFamilies, null, "Name", InputFormDisplay.ComboBox, false);
                form.AddCheckBox(Resources.Label_UnweightedModule);
                form.Show();
                form.Feed = (x) =>
                {
                    if (!x.IsValid) return;
                    var m = new ModuleA1(current as InstanceA, x.Get<string>(0), x.Get<double>(1 + pos));
                    m.Family = x.Get<ModuleFamily>(2 + pos);
                    m.IsUnweighted = x.Get<bool>(3 + pos);
                    if (Document.Current.IsMultilingual) m.NameL1 = x.Get<string>(1);
                    session.Modules.Add(m);
                    Viewer.Current.IsSaved = false;
                };
            }
        }

        /// <summary>
        /// Instance-level version of the add dialog, also capped at 40 modules. It reads results
        /// through handles instead of offsets. The family selector is added only when the instance
        /// has families; otherwise ifamily stays null and the new module's Family is left
        /// untouched.
        /// </summary>
        private static void AddModule1Into(InstanceA instance)
        {
            if (instance == null || !instance.IsModifiable) return;
            if (instance.Modules.Count >= 40) Forms.Show(Resources.Modules_overflow_message);
            else
            {
                Predicate<object> checkexists = x => FindModuleByName(instance, ((string)(x) ?? string.Empty).Trim()) == null;
                var form = new InputForm(Resources.New_module, false, false, true);
                InputFormItem iname = null,iname2=null,ifamily = null,iunweighted = null, iceil = null;
                iname = form.AddText(Resources.Name, string.Empty, NAME_MIN, Int32.MaxValue, checkexists);
                if (Document.Current.IsMultilingual)
                    iname2 = form.AddText(Resources.Name, string.Empty, NAME_MIN, Int32.MaxValue, checkexists, cult);
                iceil = form.AddDouble(Resources.Ceil, 20, 0, Int32.MaxValue);
                if (instance.ModuleFamilies.Any())
                {
                    ifamily = form.AddSelection(Resources.Family, instance.ModuleFamilies, null, "Name", InputFormDisplay.ComboBox, true);
                }
                iunweighted = form.AddCheckBox(Resources.Label_UnweightedModule);
                form.Show();
                form.Feed = (x) =>
                {
                    if (!x.IsValid) return;
                    var m = new ModuleA1(instance, x.Get<string>(iname), x.Get<double>(iceil));
                    if (ifamily != null) m.Family = x.Get<ModuleFamily>(ifamily);
                    m.IsUnweighted = x.Get<bool>(iunweighted);
                    if (Document.Current.IsMultilingual) m.NameL1 = x.Get<string>(iname2);
                    instance.Modules.Add(m);
                    Viewer.Current.IsSaved = false;
                };
            }
        }

        /// <summary>
        /// Casts to InstanceA and returns the first module whose name matches exactly,
        /// case-sensitively, or null.
        /// </summary>
        private static ModuleBase FindModuleByName(InstanceBase instance, string name)
        {
            return (instance as InstanceA).Modules.Where(x => x.Name == name).FirstOrDefault();
        }

        /// <summary>
        /// Uses the ModuleA1's owning instance both for the modifiability check and as the
        /// collection to delete from. The prompt shows the module name in « ».
        /// </summary>
        internal static void Delete(ModuleBase module)
        {
            var m = module as ModuleA1;
            if (module == null || !m.Instance.IsModifiable) return;
            Forms.Confirm(Resources.Confirmation_delete + " «" + module.Name + "»", () =>
            {
                History.Execute(new DeletionCommand<ModuleBase>(m.Instance.Modules, module));
            });
        }

        /// <summary>
        /// The name check accepts the module's own name or an unused one that also passes
        /// IsValidName. Results use the same pos offset as the add dialog, so with a second
        /// language the ceiling is read at 2 and the family at 3. All changed properties go into
        /// one EditCommand.
        /// </summary>
        internal static void Edit(ModuleA1 module)
        {
            if (module == null || !module.Instance.IsModifiable) return;
            var current = module.Instance;
            var ml = Document.Current.IsMultilingual;
            Predicate<object> checkexists = x =>
            {
                var m = FindModuleByName(current, x as string);
                return (m == module || m == null) && Helper.IsValidName(x as string);
            };
            var form = new InputForm(Resources.Edit);
            var pos = ml ? 1 : 0;
            form.AddText(Resources.Name, module.Name, NAME_MIN, Int32.MaxValue, checkexists);
            if (ml) form.AddText(Resources.Name, module.NameL1, NAME_MIN, NAME_MAX);
            form.AddDouble(Resources.Ceil, module.Ceiling, 0, Int32.MaxValue);
            form.AddSelection(Resources.Family, module.Instance.ModuleFamilies, module.Family, "Name", InputFormDisplay.ComboBox, true);
            form.AddCheckBox(Resources.Label_UnweightedModule, module.IsUnweighted);
            form.ShowDialog();
            if(form.Result.IsValid)
            {
                var prs = new Dictionary<string, object>();
                prs.Add("Name", form.Result.Get<string>(0));
                prs.Add("Ceiling", form.Result.Get<double>(1 + pos));
                prs.Add("Family", form.Result.Get<ModuleFamily>(2 + pos));
                prs.Add("IsUnweighted", form.Result.Get<bool>(3 + pos));
                if (ml) prs.Add("NameL1", form.Result.Get<string>(1));

                History.Execute(new EditCommand<ModuleA1>(module, prs));
            }
        }

        /// <summary>
        /// The name must not match any of the session's families, compared case-insensitively. The
        /// non-modal form's Feed adds each new family directly to session.ModuleFamilies and marks
        /// the document unsaved.
        /// </summary>
        internal static void AddModuleFamily(SessionBase session)
        {
            if (!session.IsModifiable) return;
            var form = new InputForm(Resources.Family, false, false, true);
            form.AddText(Resources.Name, string.Empty, NAME_MIN, Int32.MaxValue,
                x => {
                    var f = session.ModuleFamilies.Where(y=> y.Name.ToLower() == (x ?? string.Empty).ToString().ToLower());
                    return !f.Any();
                });
            if (Document.Current.IsMultilingual)
            {
                form.AddText(Resources.Name, string.Empty, NAME_MIN, Int32.MaxValue, null, cult);
            }
            form.Feed = x =>
            {
                var family = new ModuleFamily(x.Get<string>(0));
                if (Document.Current.IsMultilingual)
                {
                    family.NameL1 = x.Get<string>(1);
                }
                session.ModuleFamilies.Add(family);
                Viewer.Current.IsSaved = false;
            };
            form.Show();
        }

        /// <summary>
        /// Modal version for an instance. It returns mf as left by Feed when ShowDialog returns, or
        /// null when the instance is not modifiable or Feed never created a family.
        /// </summary>
        internal static ModuleFamily AddModuleFamily(InstanceA instance)
        {
            if (!instance.IsModifiable) return null;
            ModuleFamily mf = null;
            var form = new InputForm(Resources.Family, false, false, true);
            form.AddText(Resources.Name, string.Empty, NAME_MIN, Int32.MaxValue,
                x => {
                    var f = instance.ModuleFamilies.Where(y => y.Name.ToLower() == (x ?? string.Empty).ToString().ToLower());
                    return !f.Any();
                });
            if (Document.Current.IsMultilingual)
            {
                form.AddText(Resources.Name, string.Empty, NAME_MIN, Int32.MaxValue, null, cult);
            }
            form.Feed = x =>
            {
                mf = new ModuleFamily(x.Get<string>(0));
                if (Document.Current.IsMultilingual)
                {
                    mf.NameL1 = x.Get<string>(1);
                }
                instance.ModuleFamilies.Add(mf);
                Viewer.Current.IsSaved = false;
            };
            form.ShowDialog();
            return mf;
        }

        /// <summary>
        /// Each ObjectEncapsulator pairs a label with a value. Preselection finds the entry whose
        /// value equals the current setting, so a precision outside 1 to 5 leaves the selector
        /// empty. Index 0 is rounding and 1 is precision; both are cast back from Value into one
        /// EditCommand.
        /// </summary>
        internal static void EditMath(Data.Math math)
        {
            var lroundmodes = new List<ObjectEncapsulator>
            {
                new ObjectEncapsulator(Resources.Combo_round_down, RoundingMode.RoundDown),
                new ObjectEncapsulator(Resources.Combo_simple, RoundingMode.Simple),
                new ObjectEncapsulator(Resources.Combo_round_up, RoundingMode.RoundUp)
            };
            var lprecision = new List<ObjectEncapsulator>
            {
                new ObjectEncapsulator($"{1}", 1),
                new ObjectEncapsulator($"{2}", 2),
                new ObjectEncapsulator($"{3}", 3),
                new ObjectEncapsulator($"{4}", 4),
                new ObjectEncapsulator($"{5}", 5)
            };
            var form = new InputForm(string.Empty);
            form.AddSelection(Resources.Rounding, lroundmodes, lroundmodes.FirstOrDefault(x => (RoundingMode)x.Value == math.RoundingMode), ObjectEncapsulator.KEY,
                InputFormDisplay.ComboBox);
            form.AddSelection(Resources.Precision, lprecision, lprecision.FirstOrDefault(x => (int)x.Value == math.Precision), ObjectEncapsulator.KEY,
                InputFormDisplay.ComboBox);
            form.ShowDialog();
            if (form.Result.IsValid)
            {
                History.Execute(new EditCommand<Data.Math>(math, new Dictionary<string, object>
                {
                    { "Precision", (int)form.Result.Get<ObjectEncapsulator>(1).Value },
                    { "RoundingMode", (RoundingMode)form.Result.Get<ObjectEncapsulator>(0).Value }
                }));
            }
        }

        /// <summary>
        /// The password field uses limits NAME_MIN and 16. An empty answer locks the session with
        /// null.
        /// </summary>
        internal static void Lock(SessionBase session)
        {
            var form = new InputForm(Resources.EnterPassword);
            form.AddPassword(NAME_MIN, 16);
            form.ShowDialog();
            if (form.Result.IsValid)
            {
                var pass = form.Result.Get<string>(0);
                if (string.IsNullOrEmpty(pass)) session.Lock(null);
                else session.Lock(pass);
            }
        }

        /// <summary>
        /// Already protected instances are left alone; otherwise the entered password is passed to
        /// instance.Lock.
        /// </summary>
        internal static void Lock(InstanceBase instance)
        {
            if (instance.IsProtected) return;
            var form = new InputForm(Resources.ProtectWithPassword);
            form.AddPassword(NAME_MIN, 16);
            form.ShowDialog();
            if(form.Result.IsValid)
                instance.Lock(form.Result.Get<string>(0));
        }

        /// <summary>
        /// Offers only French, Arabic and English, preselecting "fr-fr", unlike the longer
        /// GetLocaleCodes list. Returns true after assigning document.Language and false when the
        /// dialog is cancelled or invalid.
        /// </summary>
        internal static bool SetDocumentLanguage(Document document)
        {
            var lcultcodes = new string[] { "fr-fr", "ar-sa", "en-us" };
            var lcultnames = new string[] { Resources.FRENCH_NAME, Resources.ARABIC_NAME, Resources.ENGLISH_NAME };
            var form = new InputForm(Resources.DocumentLanguage, true, !document.Instance.IsModifiable, true);
            form.AddSelection(Resources.Language, lcultcodes, lcultnames, lcultcodes[0], InputFormDisplay.ComboBox);
            form.ShowDialog();
            if (form.Result.IsValid)
            {
                document.Language = form.Result.Get<string>(0);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Requires a modifiable instance. Name has limits 1 and 255 and must be filled; the
        /// abbreviation has limits 0 and 255. Multilingual documents add an L1 field after each,
        /// read through handles.
        /// </summary>
        internal static void EditSchoolInfo()
        {
            var school = Document.Current.Instance.School;
            var iml = Document.Current.IsMultilingual;
            if (Document.Current.Instance.IsModifiable)
            {
                var form = new InputForm(Resources.SchoolInfos);
                InputFormItem iname = null, iname2 = null, ishortname = null, ishortname2 = null;
                iname = form.AddText(Resources.Name, school.Name, 1, 255);
                if (iml)
                {
                    iname2 = form.AddText(Resources.Name, school.NameL1, 1, 255, null, cult);
                }
                ishortname = form.AddText(Resources.Label_Abbreviation, school.ShortName, 0, 255);
                if (iml)
                {
                    ishortname2 = form.AddText(Resources.Label_Abbreviation, school.ShortNameL1, 0, 255);
                }
                form.ShowDialog();
                if (form.Result.IsValid)
                {
                    var prs = new Dictionary<string, object>{
                        {"Name", form.Result.Get<string>(iname)},
                        {"ShortName",form.Result.Get<string>(ishortname)}
                    };
                    if (iml)
                    {
                        prs.Add("NameL1", form.Result.Get<string>(iname2));
                        prs.Add("ShortNameL1", form.Result.Get<string>(ishortname2));
                    }
                    History.Execute(new EditCommand<School>(school, prs));
                }
            }
        }

        /// <summary>
        /// Renames the template object in place and saves it through the document's RatingService,
        /// outside History. Returns the new name, or null when the dialog is cancelled.
        /// </summary>
        internal static string RenameMentionTemplate(RatingTemplate template)
        {
            var form = new InputForm(Resources.Label_Template);
            form.AddText(Resources.Name, template.Name, 1, 255);
            form.ShowDialog();
            if (form.Result.IsValid)
            {
                template.Name = form.Result.Get<string>(0);
                Document.Current.RatingService.Save(template);
                return template.Name;
            }
            return null;
        }

        /// <summary>
        /// Asks for an access id and key, then queries "report-card-providers" with the application
        /// version from Env.Expand. Success leads to template selection; 401 Unauthorized shows
        /// invalid credentials, 404 NotFound shows a missing-resource message, and any other
        /// failure shows the generic error.
        /// </summary>
        internal static async void BeginReportCardProviderDownload()
        {
            var form = new InputForm(Resources.Label_DownloadReportCardProvider);
            form.AddText(Resources.Id, string.Empty, 1, 255);
            form.AddPasswordVerification(Resources.Password, 0, 16);
            form.ShowDialog();
            if (!form.Result.IsValid) return;
            var accessId = form.Result.Get<string>(0);
            var accessKey = form.Result.Get<string>(1);
            // Query arguments after the action name alternate parameter name and value.
            var result = await Request.Get<ReportcardInfo[]>("report-card-providers",
                "version", Env.Expand($"$Version$"), "accessId", accessId, "accessKey", accessKey);
            if (result.IsSuccess)
                _selectAndDownloadReportCard(result.Result);
            else if (result.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                Forms.Show(Resources.Message_InvalidCredentials);
            else if (result.StatusCode == System.Net.HttpStatusCode.NotFound)
                Forms.Show(Resources.Message_ResourceNotExist);
            else result.ShowError();
        }

        /// <summary>
        /// Installs a report-card provider from a local zip chosen by the user, then reloads the
        /// provider hub. A cancelled file dialog returns null and does nothing.
        /// </summary>
        internal static void BeginLocalReportCardProviderInstall()
        {
            var file = FileHelper.GetExistingFileName("Zip files|*.zip");
            if (file == null) return;
            installReportCard(file);
            ReportCardHub.Load(true);
            return;
        }

        /// <summary>
        /// Lets the user pick one provider, checks installed manifests for the same Id, and starts
        /// a download with progress UI. On completion the file is ignored if it is missing or under
        /// 10 * 1024 = 10240 bytes, and it is installed only when no provider with that Id exists
        /// yet. Failures show an error unless the download was cancelled.
        /// </summary>
        private static void _selectAndDownloadReportCard(ReportcardInfo[] reportCards)
        {
            var info = Forms.SelectItemFromDialog<ReportcardInfo>(Resources.Templates, reportCards, false, false);
            if (info == null) return;
            var manifests = ReportCardProviderScanner.GetManifests(Paths.GetReportCardLocation());
            // string.Compare with ignoreCase true returns 0 for ids that differ only in case, such
            // as "AbC" and "abc".
            var exists = manifests.Any(x => string.Compare(info.Id, x.ReportCard.Id, true) == 0);
            var dr = new DownloadRequest();
            dr.Completed += x =>
            {
                if (!File.Exists(dr.FileName)) return;
                if (new FileInfo(dr.FileName).Length < 10 * 1024) return;
                if (!exists) installReportCard(dr.FileName);
            };
            dr.Failed += x =>
            {
                if (!x.IsCancelled) dr.ShowError();
            };
            Exams.Helpers.Request.DownloadFromUrlWithUI("Telechargement", info.DownloadLink, dr);
        }

        /// <summary>
        /// Installer exceptions are logged rather than propagated, and the report-card hub is
        /// reloaded whether or not installation succeeded.
        /// </summary>
        private static void installReportCard(string filePath)
        {
            try
            {
                var installer = new ReportCardProviderInstaller(filePath, false);
                installer.Install();
            }
            catch (Exception ex)
            {
                AppLog.Log("Misc.DownloadReportCardProvider", ex);
            }
            ReportCardHub.Load(true);
        }

        /// <summary>
        /// Code/display-name pairs with the "-" neutral entry first, so RemoveAt(0) drops exactly
        /// it: six entries with neutral, five without.
        /// </summary>
        public static List<Tuple<string, string>> GetLocales(bool includeNeutral = false)
        {
            var locales = new List<Tuple<string, string>>
            {
                new Tuple<string, string>("-", "neutral"),
                new Tuple<string, string>("fr-fr", "Français"),
                new Tuple<string, string>("ar-sa", "اللغة العربية"),
                new Tuple<string, string>("mos-bf", "Mooré"),
                new Tuple<string, string>("dyu-bf", "Dioula"),
                new Tuple<string, string>("en-us", "English"),
            };
            if (!includeNeutral) locales.RemoveAt(0);
            return locales;
        }

        /// <summary>
        /// Same codes and order as GetLocales, so entries line up with any display-name list built
        /// from them.
        /// </summary>
        public static IEnumerable<string> GetLocaleCodes(bool includeNeutral)
        {
            var locales = new List<string> { "-", "fr-fr", "ar-sa", "mos-bf", "dyu-bf", "en-us" };
            if (!includeNeutral) locales.RemoveAt(0);
            return locales;
        }

        /// <summary>
        /// Converts each code with LanguageDisplayNameConverter, passing "neutral" as the converter
        /// parameter. The output keeps the input order and length, so it can serve as labels
        /// parallel to the codes, as in EditDocumentLanguages.
        /// </summary>
        public static string[] GetLocaleDisplayNames(IEnumerable<string> codes)
        {
            var lc = new Converters.LanguageDisplayNameConverter();
            return codes.Select(x => (string)lc.Convert(x, null, "neutral", null)).ToArray();
        }

        #region Actions

        /// <summary>
        /// Reuses an open students sheet by switching to it and running its AddStudentCommand;
        /// otherwise it opens a new StudentsSheet created with true.
        /// </summary>
        internal static void JumpToAddingStudent()
        {
            var studentSheet = Viewer.Current.Sheets.FirstOrDefault(x => x.Type == SheetType.Students) as StudentsSheet;
            if(studentSheet != null)
            {
                Viewer.Current.Switch(studentSheet);
                studentSheet.Model.AddStudentCommand.Execute(null);
                return;
            }
            Viewer.Current.SwitchToNewSheet(new StudentsSheet(true));
        }

        #endregion

        #region Averaging

        /// <summary>
        /// Edits the averaging settings. Ceiling and tolerance (each from 0 up to Int32.MaxValue)
        /// go to the instance; precision (0 to 10) and rounding mode go to its Math. Results are
        /// read by position 0 to 3 in the order the fields were added. The two EditCommands run as
        /// one CommandCollection.
        /// </summary>
        internal static void EditAverages()
        {
            var instance = Document.Current.Instance;
            var form = new InputForm(string.Empty);
            form.AddDouble(Resources.Ceil, instance.Ceiling, 0, Int32.MaxValue);
            form.AddDouble(Resources.Tolerance, instance.Tolerance, 0.0, Int32.MaxValue);
            form.AddInt(Resources.Precision, instance.Math.Precision, 0, 10);
            // Modes and labels are parallel arrays: each mode is shown under the label at the same
            // index.
            var roundmodes = new RoundingMode[] {
                RoundingMode.RoundDown,
                RoundingMode.Simple,
                RoundingMode.RoundUp
            };
            var roundnames = new string[]
            {
                Resources.Combo_round_down,
                Resources.Combo_simple ,
                Resources.Combo_round_up
            };
            form.AddSelection(Resources.Rounding, roundmodes, roundnames, instance.Math.RoundingMode, InputFormDisplay.ComboBox);
            form.ShowDialog();
            if (form.Result.IsValid)
            {
                History.Execute(new CommandCollection(
                    new EditCommand<InstanceBase>(instance, new Dictionary<string, object>
                    {
                        { "Ceiling", form.Result.Get<double>(0) },
                        { "Tolerance", form.Result.Get<double>(1) }
                    }),
                    new EditCommand<Data.Math>(instance.Math, new Dictionary<string, object>
                    {
                        { "Precision", form.Result.Get<int>(2) },
                        { "RoundingMode", form.Result.Get<RoundingMode>(3) }
                    })));
            }
        }
        #endregion

        #region Student Card

        /// <summary>
        /// Downloads a student-card provider by id and extracts the zip into
        /// StudentCardHub.ProviderDirectory. Extraction errors are logged, and the hub is reloaded
        /// in either case. Failures show the download error.
        /// </summary>
        private static void downloadStudentCard(string id)
        {
            var dr = new DownloadRequest();
            dr.Completed += x =>
            {
                try
                {
                    Packaging.ZipUtility.Extract(dr.FileName, StudentCardHub.ProviderDirectory);
                }
                catch (Exception ex)
                {
                    AppLog.Log("Misc.DownloadStudentCardProvider", ex);
                }
                StudentCardHub.Load(true);
            };
            dr.Failed += x => dr.ShowError();
            Request.DownloadFromAction("download-student-card-provider", dr, "id", id);
        }

        /// <summary>
        /// The id has limits 0 and 255, so it may be empty; the password has limits 1 and 255. A
        /// successful lookup passes the provider's Uid to downloadStudentCard, and any failure
        /// shows the result's error.
        /// </summary>
        public static async void BeginStudentCardProviderDownload()
        {
            var form = new InputForm(string.Empty);
            form.AddText(Resources.Id, string.Empty, 0, 255);
            form.AddPassword(1, 255);
            form.ShowDialog();
            if (!form.Result.IsValid) return;
            var accessId = form.Result.Get<string>(0);
            var accessKey = form.Result.Get<string>(1);
            var result = await Request.Get<StudentCardInfo>("get-student-card-providers",
                "accessId", accessId, "accessKey", accessKey);
            if (result.IsSuccess)
                downloadStudentCard(result.Result.Uid);
            else result.ShowError();
        }
        #endregion

        /// <summary>
        /// Fixed grade identifiers ending with a "-" entry; EditClass uses the same array as both
        /// values and labels of its grade selector.
        /// </summary>
        static string[] __gradeids = { "FR_CP1", "FR_CP2", "FR_CE1", "FR_CE2", "FR_CM1", "FR_CM2", "FR_SEPTIEME", "FR_SIXIEME", "FR_CINQUIEME", "FR_QUATRIEME", 
            "FR_TROISIEME", "FR_SECONDE", "FR_PREMIERE", "FR_TERMINALE", "-" };
        /// <summary>
        /// Exposes the shared array itself, not a copy.
        /// </summary>
        public static string[] GradeIds { get { return __gradeids; } }
        /// <summary>
        /// NAME_MAX bounds teacher names and the second-language module name in Edit(ModuleA1);
        /// NAME_MIN is the minimum for session, module and family names and for passwords in both
        /// Lock overloads.
        /// </summary>
        internal static readonly int NAME_MAX = 256;
        internal static readonly int NAME_MIN = 1;
    }
}
