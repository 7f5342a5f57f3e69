/*
 * View model for the page that sets up a new class file. It starts from defaults: the template's
 * multilingual flag, fr-fr, the current school year and two semesters. A change to any dependency
 * property, or to any session row, runs Check again to recompute IsValid. SaveCommand builds an
 * InstanceA1 with one exam per session, wraps it in a Document and opens it. CancelCommand returns
 * to the home view.
 */
using Exams.Commands;
using Exams.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml.Serialization;

namespace Exams.Models
{
    public class FileTemplateSetupModel : DependencyObject
    {
        /// <summary>
        /// Read only once, in _default, for its Multilingual flag.
        /// </summary>
        private FileTemplateV2 Template;

        public FileTemplateSetupModel(FileTemplateV2 template)
        {
            Template = template;
            _default();

            SaveCommand = new BasicCommand(_save);
            CancelCommand = new BasicCommand(_cancel);
        }

        private void _default()
        {
            // Sessions needs a value before the assignments below, because each of them can fire
            // OnPropertyChanged and then Check, which enumerates Sessions.
            this.Sessions = new List<FileTemplateSessionModel>();
            this.IsBilingual = Template.Multilingual;
            this.Locale1 = "fr-fr";
            var year = DateTime.Now.Year;
            // Both school years default to the current year and the next, e.g. for year Y the text
            // "Y/Y+1", which Check then parses with Range.TryParse.
            this.ScholarYear1 = this.ScholarYear2 = $"{year}/{year + 1}";
            this.GradeList = Misc.GradeIds;
            this.LocalesList = Misc.GetLocaleCodes(true);
            // These rows have no second name, so a bilingual setup stays invalid until the user
            // enters one for each session.
            this.Sessions = new List<FileTemplateSessionModel>()
            {
                new FileTemplateSessionModel(this, IsBilingual, Properties.Resources.Label_Semester1, null),
                new FileTemplateSessionModel(this, IsBilingual, Properties.Resources.Label_Semester2, null),
            };
        }

        /// <summary>
        /// Only 2 and 3 are offered because _sessionCountChanged has session labels for just these
        /// keys; any other SessionCount would throw KeyNotFoundException there.
        /// </summary>
        public IEnumerable<int> SessionCounts
        {
            get => new List<int>() { 2, 3 };
        }

        // Using a DependencyProperty as the backing store for IsBilingual.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsBilingualProperty =
            DependencyProperty.Register("IsBilingual", typeof(bool), typeof(FileTemplateSetupModel), new PropertyMetadata(false));

        public bool IsBilingual
        {
            get => (bool)GetValue(IsBilingualProperty);
            set => SetValue(IsBilingualProperty, value);
        }

        // Using a DependencyProperty as the backing store for SessionCount.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SessionCountProperty =
            DependencyProperty.Register("SessionCount", typeof(int), typeof(FileTemplateSetupModel), new PropertyMetadata(2, _sessionCountChanged));

        /// <summary>
        /// The default of 2 matches the two semesters made in _default; the change callback runs
        /// only on a real change, so that first list is kept.
        /// </summary>
        public int SessionCount
        {
            get => (int)GetValue(SessionCountProperty);
            set => SetValue(SessionCountProperty, value);
        }

        /// <summary>
        /// Rebuilds the session list from scratch, so names already typed are lost; e.g. 3 gives
        /// three rows labelled Trimester1 to Trimester3, with the model's current IsBilingual and
        /// no second names.
        /// </summary>
        private static void _sessionCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var model = (FileTemplateSetupModel)d;
            var names = new Dictionary<int, string[]>()
            {
                { 2, new string[] { Properties.Resources.Label_Semester1, Properties.Resources.Label_Semester2} },
                { 3, new string[] { Properties.Resources.Label_Trimester1, Properties.Resources.Label_Trimester2, Properties.Resources.Label_Trimester3} },
            };

            var sessions = new List<FileTemplateSessionModel>();
            for (int i = 0; i < model.SessionCount; i++)
            {
                sessions.Add(new FileTemplateSessionModel(model, model.IsBilingual, names[model.SessionCount][i], null));
            }

            model.Sessions = sessions;
        }

        /// <summary>
        /// Starts at the placeholder "-", which _default replaces with fr-fr.
        /// </summary>
        public string Locale1
        {
            get => (string)GetValue(Locale1Property);
            set => SetValue(Locale1Property, value);
        }

        /// <summary>
        /// Passed straight to InstanceA1 on save; Check does not validate it.
        /// </summary>
        public int Ceiling
        {
            get => (int)GetValue(CeilingProperty);
            set => SetValue(CeilingProperty, value);
        }

        // Using a DependencyProperty as the backing store for Locale1.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty Locale1Property =
            DependencyProperty.Register("Locale1", typeof(string), typeof(FileTemplateSetupModel), new PropertyMetadata("-"));

        // Using a DependencyProperty as the backing store for Ceiling.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CeilingProperty =
            DependencyProperty.Register("Ceiling", typeof(int), typeof(FileTemplateSetupModel), new PropertyMetadata(1));

        /// <summary>
        /// "-" means no second locale, and _save then gives a bilingual document the invariant
        /// culture.
        /// </summary>
        public string Locale2
        {
            get => (string)GetValue(Locale2Property);
            set => SetValue(Locale2Property, value);
        }

        // Using a DependencyProperty as the backing store for Locale2.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty Locale2Property =
            DependencyProperty.Register("Locale2", typeof(string), typeof(FileTemplateSetupModel), new PropertyMetadata("-"));

        /// <summary>
        /// Check only rejects blank text, so the default "-" counts as filled in.
        /// </summary>
        public string Grade
        {
            get => (string)GetValue(GradeProperty);
            set => SetValue(GradeProperty, value);
        }

        // Using a DependencyProperty as the backing store for Grade.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty GradeProperty =
            DependencyProperty.Register("Grade", typeof(string), typeof(FileTemplateSetupModel), new PropertyMetadata("-"));

        public string ClassName1
        {
            get => (string)GetValue(ClassName1Property);
            set => SetValue(ClassName1Property, value);
        }

        public string ClassName2
        {
            get => (string)GetValue(ClassName2Property);
            set => SetValue(ClassName2Property, value);
        }

        public string ScholarYear1
        {
            get => (string)GetValue(ScholarYear1Property);
            set => SetValue(ScholarYear1Property, value);
        }

        public string ScholarYear2
        {
            get => (string)GetValue(ScholarYear2Property);
            set => SetValue(ScholarYear2Property, value);
        }

        public IEnumerable<FileTemplateSessionModel> Sessions
        {
            get => (IEnumerable<FileTemplateSessionModel>)GetValue(SessionsProperty);
            set => SetValue(SessionsProperty, value);
        }

        // Using a DependencyProperty as the backing store for ClassName1.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ClassName1Property =
            DependencyProperty.Register("ClassName1", typeof(string), typeof(FileTemplateSetupModel), new PropertyMetadata(null));

        // Using a DependencyProperty as the backing store for ClassName2.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ClassName2Property =
            DependencyProperty.Register("ClassName2", typeof(string), typeof(FileTemplateSetupModel), new PropertyMetadata(null));

        // Using a DependencyProperty as the backing store for ScholarYear1.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ScholarYear1Property =
            DependencyProperty.Register("ScholarYear1", typeof(string), typeof(FileTemplateSetupModel), new PropertyMetadata(null));

        // Using a DependencyProperty as the backing store for ScholarYear2.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ScholarYear2Property =
            DependencyProperty.Register("ScholarYear2", typeof(string), typeof(FileTemplateSetupModel), new PropertyMetadata(null));

        // Using a DependencyProperty as the backing store for Sessions.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SessionsProperty =
            DependencyProperty.Register("Sessions", typeof(IEnumerable<FileTemplateSessionModel>), typeof(FileTemplateSetupModel), new PropertyMetadata(null));

        // Using a DependencyProperty as the backing store for GradeList.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty GradeListProperty =
            DependencyProperty.Register("GradeList", typeof(IEnumerable<string>), typeof(FileTemplateSetupModel), new PropertyMetadata(null));

        // Using a DependencyProperty as the backing store for LocalesList.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty LocalesListProperty =
            DependencyProperty.Register("LocalesList", typeof(IEnumerable<string>), typeof(FileTemplateSetupModel), new PropertyMetadata(null));

        public IEnumerable<string> GradeList
        {
            get => (IEnumerable<string>)GetValue(GradeListProperty);
            set => SetValue(GradeListProperty, value);
        }

        public IEnumerable<string> LocalesList
        {
            get => (IEnumerable<string>)GetValue(LocalesListProperty);
            set => SetValue(LocalesListProperty, value);
        }



        /// <summary>
        /// IsValid is left out because Check sets it, which would call Check again; Sessions is
        /// left out because the session rows call Check themselves. Every other property change,
        /// even to GradeList, runs Check again.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property != IsValidProperty && e.Property != SessionsProperty)
                Check();
        }

        /// <summary>
        /// Needs the class name, grade, first locale and every session's first name; a bilingual
        /// setup also needs the second class name and every second session name. After that, both
        /// school years must parse with their maximum at least their minimum, and ScholarYear2 is
        /// checked even when the setup is not bilingual.
        /// </summary>
        public void Check()
        {
            var ls = new List<string> { ClassName1, Grade, Locale1 };
            Sessions.ToList().ForEach(x => ls.Add(x.SessionName1));
            if (IsBilingual)
            {
                ls.Add(ClassName2);
                ls.Add(ClassName2);
                Sessions.ToList().ForEach(x => ls.Add(x.SessionName2));
            }
            IsValid = ls.All(x => !string.IsNullOrWhiteSpace(x));
            if (IsValid)
            {
                Range sy1, sy2;
                // sy2 is read only when its TryParse has run and succeeded, because && stops at
                // the first false test.
                IsValid = Range.TryParse(ScholarYear1, out sy1) && Range.TryParse(ScholarYear2, out sy2) && sy1.Max >= sy1.Min && sy2.Max >= sy2.Min;
            }
        }

        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }

        public static readonly DependencyProperty IsValidProperty =
            DependencyProperty.Register("IsValid", typeof(bool), typeof(FileTemplateSetupModel), new PropertyMetadata(false));

        public ICommand SaveCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        /// <summary>
        /// Range.Parse gives the first year range, whose Min and Max become the start and end
        /// years.
        /// </summary>
        private void _save(object obj)
        {
            var instance = new InstanceA1(ClassName1, Ceiling)
            {
                Teacher = new Teacher(),
                School = new Data.School()
            };
            instance.Class.Grade = this.Grade;
            instance.Class.Name = ClassName1;
            var y = Range.Parse(this.ScholarYear1);
            instance.StartYear = y.Min;
            instance.EndYear = y.Max;

            // The second class name and school year are copied only for a bilingual setup;
            // otherwise ScholarYear2 is never parsed.
            if (IsBilingual)
            {
                var y2 = Range.Parse(this.ScholarYear2);
                instance.Class.NameL1 = ClassName2;
                instance.StartYearL1 = y2.Min;
                instance.EndYearL1 = y2.Max;
            }

            foreach (var item in Sessions)
            {
                // Every session gets exactly one exam, with the shared exam label; its second name
                // is set only when bilingual.
                var session = new SessionA1(instance, item.SessionName1);
                var exam = new ExamA1(session, Properties.Resources.Label_Exam, 1);
                session.Exams.Add(exam);
                if (IsBilingual)
                    session.NameL1 = item.SessionName2;

                instance.Sessions.Add(session);
            }

            Document document = null;
            // A bilingual document also gets a second culture, which is invariant when Locale2 is
            // still "-"; Language is set to Locale1 in both cases.
            if (IsBilingual)
                document = new Document(instance, this.Locale2 == "-" ? System.Globalization.CultureInfo.InvariantCulture : new System.Globalization.CultureInfo(this.Locale2));
            else
                document = new Document(instance);
            document.Language = Locale1;
            IOManager.OpenDocument(document);
        }

        /// <summary>
        /// Clears the main window's current view and shows home; this expects the application's
        /// main window to be a MainWindow.
        /// </summary>
        private void _cancel(object obj)
        {
            var win = (Application.Current.MainWindow as MainWindow);
            win.View = null;
            win.ShowHome();
        }

    }
}
