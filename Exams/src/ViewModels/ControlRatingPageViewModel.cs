/*
 * Backs a page that lists grading templates and lets the user edit and manage them. Each template
 * is wrapped in a RatingTemplateModel whose Stops are RatingItemModel rows covering consecutive
 * score ranges. The constructor wraps every template from the document's rating service and loads
 * each one through RestoreValues. Edits then live only in the wrappers until SubmitEditionCommand
 * calls CommitChanges, which rebuilds the template's Source and saves it through the service.
 * Importing from an XML file or from the online catalogue both end in AddOriginalTemplate, which
 * registers the template and selects it.
 */
using Exams;
using Exams.Commands;
using Exams.Controls;
using Exams.Helpers;
using Exams.Rating;
using Exams.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace Exams.ViewModels
{
    /// <summary>
    /// State is exposed as dependency properties so the view can bind to it. SelectedTemplate is
    /// the template every page command acts on; IsEdition is set by _add and cleared by submitting
    /// or cancelling.
    /// </summary>
    public class ControlRatingPageViewModel:DependencyObject
    {
        public static readonly DependencyProperty IsEditionProperty = DependencyProperty.Register("IsEdition", typeof(bool), typeof(ControlRatingPageViewModel), new PropertyMetadata(false));
        public static readonly DependencyProperty SelectedTemplateProperty = DependencyProperty.Register("SelectedTemplate", typeof(RatingTemplateModel), typeof(ControlRatingPageViewModel), new PropertyMetadata(null));
        public static readonly DependencyProperty TemplatesProperty = DependencyProperty.Register("Templates", typeof(ObservableCollection<RatingTemplateModel>), typeof(ControlRatingPageViewModel), new PropertyMetadata(null));
        public static readonly DependencyProperty SubmitEditionCommandProperty = DependencyProperty.Register("SubmitEditionCommand", typeof(ICommand), typeof(ControlRatingPageViewModel), new PropertyMetadata(null));
        public static readonly DependencyProperty CancelCommandProperty = DependencyProperty.Register("CancelCommand", typeof(ICommand), typeof(ControlRatingPageViewModel), new PropertyMetadata(null));
        public static readonly DependencyProperty AddTemplateCommandProperty = DependencyProperty.Register("AddTemplateCommand", typeof(ICommand), typeof(ControlRatingPageViewModel), new PropertyMetadata(null));
        public static readonly DependencyProperty NewMentionTemplateStopCommandProperty = DependencyProperty.Register("NewMentionTemplateStopCommand", typeof(ICommand), typeof(ControlRatingPageViewModel), new PropertyMetadata(null));
        public bool IsEdition
        {
            get { return (bool)GetValue(IsEditionProperty); }
            set { SetValue(IsEditionProperty, value); }
        }

        public RatingTemplateModel SelectedTemplate
        {
            get { return (RatingTemplateModel)GetValue(SelectedTemplateProperty); }
            set { SetValue(SelectedTemplateProperty, value); }
        }

        public ObservableCollection<RatingTemplateModel> Templates
        {
            get { return (ObservableCollection<RatingTemplateModel>)GetValue(TemplatesProperty); }
            set { SetValue(TemplatesProperty, value); }
        }

        public ICommand SubmitEditionCommand
        {
            get { return (ICommand)GetValue(SubmitEditionCommandProperty); }
            set { SetValue(SubmitEditionCommandProperty, value); }
        }

        public ICommand CancelCommand
        {
            get { return (ICommand)GetValue(CancelCommandProperty); }
            set { SetValue(CancelCommandProperty, value); }
        }

        public ICommand AddTemplateCommand
        {
            get { return (ICommand)GetValue(AddTemplateCommandProperty); }
            set { SetValue(AddTemplateCommandProperty, value); }
        }

        /// <summary>
        /// These are assigned once, in _setCommands, during construction.
        /// </summary>
        public ICommand DownloadTemplateCommand { get; private set; }
        public ICommand AddTemplateFromFileCommand { get; private set; }

        public ICommand DeleteTemplateCommand { get; private set; }

        /// <summary>
        /// The user confirms first. A template whose Source is null was never committed, so _cancel
        /// handles it by only dropping it from the list. Otherwise the position is read before
        /// removal, because LogicalSelector.GetSelection picks the next selection from it.
        /// </summary>
        private void _remove(object obj)
        {
            Forms.Confirm(Properties.Resources.Label_DeleteItemQuestion, () =>
            {
                if(SelectedTemplate==null) return;
                if(SelectedTemplate.Source == null) { _cancel(null);return; }
                var index = Templates.IndexOf(SelectedTemplate);
                Service.Delete(SelectedTemplate.Source);
                Templates.Remove(SelectedTemplate);
                SelectedTemplate = LogicalSelector.GetSelection(Templates, index);
            }, null, true);
        }

        public ICommand NewMentionTemplateStopCommand
        {
            get { return (ICommand)GetValue(NewMentionTemplateStopCommandProperty); }
            set { SetValue(NewMentionTemplateStopCommandProperty, value); }
        }

        public ICommand SetDefaultCommand { get; set; }

        /// <summary>
        /// Editable wrapper around one RatingTemplate. RestoreValues copies values in from Source
        /// and CommitChanges writes them back, so edits stay in the wrapper until committed.
        /// </summary>
        public class RatingTemplateModel : DependencyObject
        {
            public static readonly DependencyProperty IsDefaultProperty = DependencyProperty.Register("IsDefault", typeof(bool), typeof(RatingTemplateModel), new PropertyMetadata(false));
            public static readonly DependencyProperty CeilingProperty = DependencyProperty.Register("Ceiling", typeof(int), typeof(RatingTemplateModel), new PropertyMetadata(1));
            public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(RatingTemplateModel), new PropertyMetadata(null));
            public static readonly DependencyProperty DisplayNameProperty = DependencyProperty.Register("DisplayName", typeof(string), typeof(RatingTemplateModel), new PropertyMetadata(null));
            public static readonly DependencyProperty IsLocalizedProperty = DependencyProperty.Register("IsLocalized", typeof(bool), typeof(RatingTemplateModel), new PropertyMetadata(false));
            public static readonly DependencyProperty LocalProperty = DependencyProperty.Register("Local", typeof(string), typeof(RatingTemplateModel), new PropertyMetadata(null));
            /// <summary>
            /// Defaults to "-", the same value CommitChanges stores as the only locale when a
            /// single-language template has no language.
            /// </summary>
            public static readonly DependencyProperty LanguageProperty = DependencyProperty.Register("Language", typeof(string), typeof(RatingTemplateModel), new PropertyMetadata("-"));
            public static readonly DependencyProperty StopsProperty = DependencyProperty.Register("Stops", typeof(ObservableCollection<RatingItemModel>), typeof(RatingTemplateModel), new PropertyMetadata(null));
            public static readonly DependencyProperty AddStopCommandProperty = DependencyProperty.Register("AddStopCommand", typeof(ICommand), typeof(RatingTemplateModel), new PropertyMetadata(null));
            public static readonly DependencyProperty DeleteStopCommandProperty = DependencyProperty.Register("DeleteStopCommand", typeof(ICommand), typeof(RatingTemplateModel), new PropertyMetadata(null));
            public static readonly DependencyProperty RenameCommandProperty = DependencyProperty.Register("RenameCommand", typeof(ICommand), typeof(RatingTemplateModel), new PropertyMetadata(null));
            /// <summary>
            /// Stays null for a template added through _add until CommitChanges creates it; page
            /// commands use that null to recognise an uncommitted template.
            /// </summary>
            public RatingTemplate Source { get; set; }
            private RatingTemplate _source { get; set; }

            public bool IsDefault
            {
                get { return (bool)GetValue(IsDefaultProperty); }
                set { SetValue(IsDefaultProperty, value); }
            }
            public int Ceiling
            {
                get { return (int)GetValue(CeilingProperty); }
                set { SetValue(CeilingProperty, value); }
            }
            public string Name
            {
                get { return (string)GetValue(NameProperty); }
                set { SetValue(NameProperty, value); }
            }
            public string DisplayName
            {
                get { return (string)GetValue(DisplayNameProperty); }
                set { SetValue(DisplayNameProperty, value); }
            }
            public bool IsLocalized
            {
                get { return (bool)GetValue(IsLocalizedProperty); }
                set { SetValue(IsLocalizedProperty, value); }
            }
            public string Local
            {
                get { return (string)GetValue(LocalProperty); }
                set { SetValue(LocalProperty, value); }
            }
            public string Language
            {
                get { return (string)GetValue(LanguageProperty); }
                set { SetValue(LanguageProperty, value); }
            }
            public ObservableCollection<RatingItemModel> Stops
            {
                get { return (ObservableCollection<RatingItemModel>)GetValue(StopsProperty); }
                set { SetValue(StopsProperty, value); }
            }

            public ICommand AddStopCommand
            {
                get { return (ICommand)GetValue(AddStopCommandProperty); }
                set { SetValue(AddStopCommandProperty, value); }
            }

            public ICommand DeleteStopCommand
            {
                get { return (ICommand)GetValue(DeleteStopCommandProperty); }
                set { SetValue(DeleteStopCommandProperty, value); }
            }


            public ICommand RenameCommand
            {
                get { return (ICommand)GetValue(RenameCommandProperty); }
                set { SetValue(RenameCommandProperty, value); }
            }

            /// <summary>
            /// Stops is created and hooked before anything is added to it, so every added row gets
            /// linked and the row flags are recomputed.
            /// </summary>
            public RatingTemplateModel()
            {
                Stops = new ObservableCollection<RatingItemModel>();
                Stops.CollectionChanged += Stops_CollectionChanged;
                _setCommands();
            }
            void _setCommands()
            {
                // A new row starts at "0", but once added, add() binds its Start to the previous
                // row's End. Deletion only removes the last row and never leaves fewer than one.
                AddStopCommand = new BasicCommand(x => { Stops.Add(new RatingItemModel { IsLocalized = IsLocalized, Start =0.ToString() }); });
                DeleteStopCommand = new BasicCommand(x => { if (Stops.Count > 1) Stops.Remove(Stops.Last()); });
                RenameCommand = new BasicCommand(x =>
                {
                    _rename(x);
                });

            }

            private void _rename(object obj)
            {
                // A null result leaves Name unchanged.
                string name = Misc.RenameMentionTemplate(Source);
                if (name != null) Name = name;
            }

            /// <summary>
            /// Runs on every change to Stops, including Clear. Only additions are linked, but the
            /// flags are recomputed for all rows.
            /// </summary>
            private void Stops_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                if (e.Action == NotifyCollectionChangedAction.Add) add(e.NewItems);
                adjust();
            }

            /// <summary>
            /// Links a single added row to the row before it with a one-way binding from the
            /// previous End to this Start, so the ranges stay contiguous. With a row 0-10 and a new
            /// row after it, the new Start shows "10" and follows later edits to that End. Batch
            /// additions and a row at index 0 are not bound.
            /// </summary>
            private void add(IList items)
            {
                int index = 0;
                if (items.Count == 1)
                {

                    if ((index = Stops.IndexOf(items[0] as RatingItemModel)) > 0)
                    {
                        var before = Stops[index - 1];
                        var b = new Binding { Path = new PropertyPath(RatingItemModel.EndProperty), Source = before };
                        BindingOperations.SetBinding(Stops[index], RatingItemModel.StartProperty, b);
                    }
                }

            }
            /// <summary>
            /// The locale list is Language and Local for a bilingual template; otherwise it is
            /// Language alone, or "-" when Language is empty. An existing Source keeps its name and
            /// ceiling and only has its stops cleared and refilled; a missing one is created from
            /// Name and Ceiling.
            /// </summary>
            internal void CommitChanges()
            {
                bool newSource = this.Source == null;
                string[] lcs = null;
                if (IsLocalized) lcs = new[] { Language, Local };
                else lcs = new[] { string.IsNullOrEmpty(Language) ? "-" : Language };
                if (Source == null) Source = new RatingTemplate(Name, Ceiling, lcs);
                else Source.Stops.Clear();
                // Each row is keyed by its parsed Start and gets one text slot per locale: Text
                // goes in slot 0 and TextL1 in slot 1. End is not stored, because RestoreValues
                // derives each end from the next key. A non-numeric Start makes double.Parse
                // throw.
                foreach (var s in Stops)
                {
                    Source.Stops.Add(s.StartValue, new string[Source.Locales.Count()]);
                    Source.Stops[s.StartValue][0] = s.Text;
                    if (IsLocalized) Source.Stops[s.StartValue][1] = s.TextL1;
                }
                if (newSource)
                    Document.Current.RatingService.Add(Source);
                Document.Current.RatingService.Save(Source);
            }
            /// <summary>
            /// Reloads every edited value from Source, discarding the edits. It reads this
            /// wrapper's IsLocalized to decide whether to load the second text, so callers must set
            /// IsLocalized first.
            /// </summary>
            internal void RestoreValues()
            {
                Name = Source.Name;
                Ceiling = (int)Source.Ceiling;
                Language = Source.Locales.ElementAt(0);
                if (Source.IsLocalized) Local = Source.Locales.ElementAt(1);
                Stops.Clear();
                // Keys are sorted and each row ends where the next one begins; the last row ends
                // at "+". For example, keys 0, 10 and 15 give rows 0-10, 10-15 and 15-+. Each Add
                // also binds the row's Start to the previous End, which holds the same value.
                var ls = Source.Stops.OrderBy(x => x.Key).ToList();
                for (int i = 0; i < ls.Count; i++)
                {
                    string start = ls[i].Key.ToString(), end;
                    if (i < ls.Count - 1) end = ls[i + 1].Key.ToString(); else end = "+";
                    var stop = new RatingItemModel { Start = start, End = end, Text = ls[i].Value[0], IsLocalized = this.IsLocalized };
                    if (IsLocalized) stop.TextL1 = ls[i].Value[1];
                    Stops.Add(stop);
                }
            }
            /// <summary>
            /// Only the last row can add a row after it. It can be deleted only when more than one
            /// row remains, which matches DeleteStopCommand.
            /// </summary>
            void adjust()
            {
                if (Stops.Count == 0) return;
                foreach (var s in Stops) { s.CanDelete = false; s.CanAdd = false; }
                var last = Stops.Last();
                last.CanAdd = true;
                if (Stops.Count > 1) Stops.Last().CanDelete = true;
            }
        }
        /// <summary>
        /// One score range of a template. Start and End are edited as text and converted through
        /// StartValue and EndValue; the last row's End is "+".
        /// </summary>
        public class RatingItemModel:DependencyObject
        {
            public static readonly DependencyProperty IsEndErrorProperty = DependencyProperty.Register("IsEndError", typeof(bool), typeof(RatingItemModel), new PropertyMetadata(false));
            public static readonly DependencyProperty StartProperty = DependencyProperty.Register("Start", typeof(string), typeof(RatingItemModel), new PropertyMetadata("0"));
            public static readonly DependencyProperty EndProperty = DependencyProperty.Register("End", typeof(string), typeof(RatingItemModel), new PropertyMetadata(""));
            public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(RatingItemModel), new PropertyMetadata(null));
            public static readonly DependencyProperty TextL1Property = DependencyProperty.Register("TextL1", typeof(string), typeof(RatingItemModel), new PropertyMetadata(null));
            public static readonly DependencyProperty IsLocalizedProperty = DependencyProperty.Register("IsLocalized", typeof(bool), typeof(RatingItemModel), new PropertyMetadata(false));
            public static readonly DependencyProperty CanAddProperty = DependencyProperty.Register("CanAdd", typeof(bool), typeof(RatingItemModel), new PropertyMetadata(true));
            public static readonly DependencyProperty CanDeleteProperty = DependencyProperty.Register("CanDelete", typeof(bool), typeof(RatingItemModel), new PropertyMetadata(false));

            /// <summary>
            /// Recomputes IsEndError whenever End changes. "+" or a whole number such as "12"
            /// clears it, while "12.5", "abc" or an empty string sets it. The default End is not
            /// checked until End first changes.
            /// </summary>
            protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
            {
                base.OnPropertyChanged(e);
                if(e.Property==EndProperty)
                {
                    if(End=="+" || int.TryParse(End,out int i))
                    {
                        IsEndError = false;
                    }
                    else
                    {
                        IsEndError = true;
                    }
                }
            }

            /// <summary>
            /// "+" maps to double.MaxValue for the open last range and "-" maps to NaN. Any other
            /// text goes to double.Parse, which throws on non-numeric input.
            /// </summary>
            public double EndValue => End == "+" ? double.MaxValue : End=="-"? double.NaN: double.Parse(End);

            public double StartValue => double.Parse(Start);

            public bool IsEndError { get { return (bool)GetValue(IsEndErrorProperty); } set { SetValue(IsEndErrorProperty, value); } }
            public string Start { get { return (string)GetValue(StartProperty); } set { SetValue(StartProperty, value); } }
            public string End { get { return (string)GetValue(EndProperty); } set { SetValue(EndProperty, value); } }
            public string Text { get { return (string)GetValue(TextProperty); } set { SetValue(TextProperty, value); } }
            public string TextL1 { get { return (string)GetValue(TextL1Property); } set { SetValue(TextL1Property, value); } }
            public bool IsLocalized { get { return (bool)GetValue(IsLocalizedProperty); } set { SetValue(IsLocalizedProperty, value); } }
            public bool CanAdd { get { return (bool)GetValue(CanAddProperty); } set { SetValue(CanAddProperty, value); } }
            public bool CanDelete { get { return (bool)GetValue(CanDeleteProperty); } set { SetValue(CanDeleteProperty, value); } }
        }

        /// <summary>
        /// Captured once in the constructor and used by _remove for deletion; the other methods
        /// call Document.Current.RatingService directly.
        /// </summary>
        internal LocalRatingService Service;
        /// <summary>
        /// IsLocalized is set on each wrapper before RestoreValues because RestoreValues depends on
        /// it. The first template becomes selected, or nothing when the list is empty.
        /// </summary>
        public ControlRatingPageViewModel()
        {
            Templates = new ObservableCollection<RatingTemplateModel>();
            Service = Document.Current.RatingService;
            Service.GetAll().ToList().ForEach(x => {
                var t = new RatingTemplateModel { Source = x, IsLocalized = x.IsLocalized,IsDefault=x.IsDefault };
                t.RestoreValues();
                Templates.Add(t);
            });
            SelectedTemplate = Templates.FirstOrDefault();
            _setCommands();
        }
        private void _setCommands()
        {
            SubmitEditionCommand = new BasicCommand(_submitEdition);
            CancelCommand = new BasicCommand(_cancel);
            AddTemplateCommand = new BasicCommand(_add);
            DeleteTemplateCommand = new BasicCommand(_remove);
            SetDefaultCommand =new BasicCommand(_setDefault);
            DownloadTemplateCommand = new BasicCommand(beginDownload);
            AddTemplateFromFileCommand = new BasicCommand(_addFromFile);
        }

        /// <summary>
        /// Only proceeds when a file name comes back and deserialization yields a template.
        /// </summary>
        private void _addFromFile(object obj)
        {
            var fileName = FileHelper.GetExistingFileName("xml|*.xml");
            if(fileName!=null)
            {
                var template = Document.Current.RatingService.Deserialize(fileName);
                if (template != null)
                    AddOriginalTemplate(template);
            }
        }

        /// <summary>
        /// Gives the copy the same ceiling, locales and stop entries, and appends "(1)" to the
        /// name, so "Base" becomes "Base(1)".
        /// </summary>
        RatingTemplate clone(RatingTemplate template)
        {
            var cloned = new RatingTemplate(template.Name+"(1)", template.Ceiling, template.Locales);
            template.Stops.ToList().ForEach(x => cloned.Stops.Add(x.Key, x.Value));
            return cloned;
        }

        /// <summary>
        /// If a listed template has the same Id, the user is asked whether to continue. Continuing
        /// swaps in a renamed clone; declining sets exit. exit is read right after Forms.Confirm
        /// returns, so the choice counts only if the callbacks run before it returns.
        /// </summary>
        void AddOriginalTemplate(RatingTemplate template)
        {

            bool exit = false;
            if(Templates.Select(x=>x.Source).Any(y=>y!=null && y.Id==template.Id))
            {
                Forms.Confirm(Properties.Resources.Msg_SimilarTemplateFoundContinue, () =>
                {
                    template = clone(template);
                   exit = false;
                }, () =>
                {
                    exit = true;
                }, false);
            }
            if (exit) return;
            Document.Current.RatingService.Add(template);
            RatingTemplateModel t = new RatingTemplateModel { IsLocalized = template.IsLocalized, Source = template };
            t.RestoreValues();
            Templates.Add(t);
            SelectedTemplate = t;
        }

        /// <summary>
        /// Fetches the catalogue for version "2.0", lets the user choose one entry and downloads it
        /// by Uid. A failed request shows its error, and closing the dialog without a choice does
        /// nothing.
        /// </summary>
        private async void beginDownload(object obj)
        {
            var response = await Request.Get<Models.RemoteRatingTemplateModel[]>("rating-templates", "version", "2.0");
            if (response.IsSuccess)
            {
                var templates = response.Result;
                var template = Forms.SelectItemFromDialog(Properties.Resources.MentionTemplates, templates, false, true);
                if (template != null)
                    download(template.Uid);
            }
            else response.ShowError();
        }
        /// <summary>
        /// The handlers are attached before the download starts, so both outcomes are handled.
        /// </summary>
        void download(string id)
        {
            var req = new Helpers.DownloadRequest();
            req.Completed += DownloadRequest_Completed;
            req.Failed += x => { req.ShowError(); };
            Request.DownloadFromAction("download-rating-template", req, "id", id,"version","2.0");
        }

        private void DownloadRequest_Completed(DownloadRequest obj)
        {
            if(System.IO.File.Exists(obj.FileName))
            {
                var template = Document.Current.RatingService.Deserialize(obj.FileName);
                if (template != null)
                    AddOriginalTemplate(template);
            }
        }

        /// <summary>
        /// Only a committed template can become the default. After the service call, every template
        /// with the same ceiling loses the flag, the selected one included, so the flag is set on
        /// it last. Templates with other ceilings keep theirs, so each ceiling keeps its own
        /// default.
        /// </summary>
        private void _setDefault(object obj)
        {
            if(SelectedTemplate!=null && SelectedTemplate.Source!=null)
            {
                Document.Current.RatingService.SetDefault(SelectedTemplate.Source);
                Templates.ToList().ForEach(x => { if (x.Ceiling == SelectedTemplate.Ceiling) x.IsDefault = false; });
                SelectedTemplate.IsDefault = true;
            }
        }

        /// <summary>
        /// Asks for a name of 1 to 255 characters and a ceiling of zero or more; a multilingual
        /// document also gets a checkbox and two language choices. Result.Get reads fields in the
        /// order they were added: 0 is the name, 1 the ceiling, 2 the checkbox, and 3 and 4 the
        /// languages.
        /// </summary>
        private void _add(object param)
        {
            bool multi = Document.Current.IsMultilingual;
            InputForm f = new InputForm(Properties.Resources.Label_NewTemplate);
            f.AddText(Properties.Resources.Name, string.Empty, 1, 255);
            f.AddInt(Properties.Resources.ScoreCeiling, 0, 0,int.MaxValue);
            if (multi)
            {
                var ls = Misc.GetLocaleCodes(true);
                var ds = Misc.GetLocaleDisplayNames(ls);
                f.AddCheckBox("Bilingue", false);
                f.AddSelection(Exams.Properties.Resources.Language, ls, ds, ls.ElementAt(0), InputFormDisplay.ComboBox);
                f.AddSelection(Exams.Properties.Resources.Language, ls, ds, ls.ElementAt(0), InputFormDisplay.ComboBox);
                f.AddRule(3, new InputItemRule(InputItemRuleAction.Show, 2, true));
                f.AddRule(4, new InputItemRule(InputItemRuleAction.Show, 2, true));
            }
            f.ShowDialog();
            if (f.Result.IsValid)
            {
                // The new wrapper has no Source, so submitting creates one and cancelling removes
                // it. If it is not bilingual, Language keeps its "-" default. It starts with one
                // row, since the delete command never removes the last row.
                RatingTemplateModel m = new RatingTemplateModel { Name = f.Result.Get<string>(0), Ceiling = f.Result.Get<int>(1) };
                if (multi)
                {
                    m.IsLocalized = f.Result.Get<bool>(2);
                    if (m.IsLocalized)
                    {
                        m.Language = f.Result.Get<string>(3);
                        m.Local = f.Result.Get<string>(4);
                    }
                }
                m.Stops.Add(new RatingItemModel { IsLocalized=m.IsLocalized});
                Templates.Add(m);
                SelectedTemplate = m;
                IsEdition = true;
            }

        }
        /// <summary>
        /// Submission needs at least two rows, and every row except the last must have an End that
        /// parses as a number. The last row is not checked, so "+" is accepted there. For example,
        /// ends 10, 15 and + pass, while a single row fails.
        /// </summary>
        bool canSubmit()
        {
            if (SelectedTemplate == null) return false;
            return SelectedTemplate.Stops.Count() > 1 & SelectedTemplate.Stops.Where(x => x != SelectedTemplate.Stops.Last() && !double.TryParse(x.End, out double d)).Count() == 0;
        }
        private void _submitEdition(object param)
        {
            // On failure an error is shown and edit mode stays on.
            if (!canSubmit())
            {
                
                Forms.Show(Properties.Resources.Error);
                return;
            }
            this.SelectedTemplate.CommitChanges();
            IsEdition = false;
        }

        /// <summary>
        /// A committed template is reloaded from Source and edit mode ends. An uncommitted one is
        /// removed, edit mode ends too, and the first remaining template, or nothing, is selected.
        /// </summary>
        private void _cancel(object param)
        {
            if (SelectedTemplate.Source != null)
            {
                SelectedTemplate.RestoreValues();
                IsEdition = false;
            }
            else
            {
                Templates.Remove(SelectedTemplate);
                SelectedTemplate = Templates.FirstOrDefault();
                IsEdition = false;
            }
        }



    }
}
