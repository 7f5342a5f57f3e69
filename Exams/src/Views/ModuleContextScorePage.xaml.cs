/*
 * Shows each student's score for one subject of the current exam in a cell grid next to a
 * filterable subject list, and can export that grid to a Word document. The subject list filters
 * the session's Modules through their shared default collection view, and each search refreshes
 * that view and picks a first subject when none is chosen. The view model holds the selected
 * Module and the row Collection that both the bindings and the code-behind act on. The grid layout
 * is restored at construction and saved when preferences are collected under PreferenceId.
 */
using Exams.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Exams.Views
{
    using Data;
    using Helpers;
    using Properties;

    /// <summary>
    /// Interaction logic for ModuleContextScorePage.xaml
    /// </summary>
    public partial class ModuleContextScorePage : ScorePageBase, IPreferences
    {
        /* Attributes */

        private CollectionView View;

        public ModuleContextScoreTableViewModel Model;

        /* Constructors */

        public ModuleContextScorePage(ExamBase exam)
        {
            InitializeComponent();

            // One instance serves as both the binding source and Model. OnExamChanged dereferences
            // Model, so Model must exist before any exam change reaches it.
            DataContext = Model = new ModuleContextScoreTableViewModel();
            Exam = exam;
            _restorePreferences();

            Unloaded += ModuleContextScorePage_Unloaded;

            Initialize();
        }

        private void ModuleContextScorePage_Unloaded(object sender, RoutedEventArgs e)
        {
            Model.Dispose();
        }

        /* Methods */

        private void SetView()
        {
            // GetDefaultView returns one view per collection, shared by every binding to it. The
            // old session's filter is removed before switching so that the previous Modules list
            // does not stay filtered elsewhere.
            if (View != null)
                View.Filter = null;

            if (Exam != null)
            {
                View = (CollectionView)CollectionViewSource.GetDefaultView(Exam.Session.Modules);
                View.Filter = FilterModule;
            }
        }
       
        private bool FilterModule(object obj)
        {
            // Matching is a case-insensitive substring test, and with no box or empty text every
            // item passes. Example: "Math" becomes "math" and matches "Applied Mathematics".
            var text = Box?.SearchText?.ToLower();
            if (string.IsNullOrEmpty(text)) return true;
            
            if (obj is ModuleBase subject)
            {
                bool b1 = subject.Name.ToLower().Contains(text);
                if (b1) return b1;
                // In multilingual documents a subject whose Name fails can still match on NameL1,
                // which may be null. Otherwise the item is hidden, as are non-module items.
                if (Document.Current.IsMultilingual)
                    return subject.NameL1 != null && subject.NameL1.ToLower().Contains(text);
            }
            return false;
        }

        private void Box_Searching(object sender, string value)
        {
            View.Refresh();
            
            // After refreshing, a page with no selected subject selects the first subject still
            // visible. An existing selection is kept even if it is now filtered out.
            if (Model.Module == null && View.Cast<ModuleBase>().Any())
                Model.Module = View.Cast<ModuleBase>().ElementAt(0);
        }

        private void _restorePreferences()
        {
            PreferenceFactory.Query(this);
            PreferenceFactory.RestoreTableLayout(DataGrid);
        }

        public override CellInfo GetCellInfo(DataGridCellInfo cell)
        {
            // Returns null without a column or subject. Otherwise every cell maps to the Entry
            // cell of that row's student in the selected subject.
            if (cell.Column == null || Model.Module == null) return null;
            var student = (cell.Item as ModuleContextScoreTableItem).Student;
            
            return new CellInfo(Exam, student, CellType.Entry, Model.Module);
        }

        /// <summary>
        /// The dictionary is not used; the grid layout is saved through PreferenceFactory instead.
        /// </summary>
        public void GetPreferences(IDictionary<string, object> h)
        {
            PreferenceFactory.SaveTableLayout(DataGrid);
        }

        public override void OnExamChanged(ExamBase exam)
        {
            Model.Exam = exam;
            SetView();
        }

        public override DataGrid GetDataGrid() => DataGrid;
        public string PreferenceId { get; } = "Spaces/Input";
        
        private void NameView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RaiseSelectionChangedEvent();
        }

        internal override void Select(EntryBase entry)
        {
            // An entry that is not a ModuleEntry gives a null module, which clears the subject
            // selection.
            var module = GetModule(entry);
            Model.Module = module;
            
            var item = Model.Collection.FirstOrDefault(x => x.Entry == entry);
            // Column 1 is the Score column declared second in the XAML, so the current cell lands
            // on the entry's value. If no row holds the entry, item is null.
            var column = DataGrid.Columns[1];

            DataGrid.CurrentCell = new DataGridCellInfo(item, column);
            ScrollTo(item, column);
        }

        private ModuleBase GetModule(EntryBase entry)
        {
            if (entry is ModuleEntry me) return me.Module;

            return null;
        }

        internal override void ScrollTo(object item, DataGridColumn column)
        {
            DataGrid.ScrollIntoView(item, column);
        }

        private void _add_module(object sender, RoutedEventArgs e)
        {
            Misc.AddModuleInto(Exam.Session.Instance as InstanceA);
        }

        private void _import_modules(object sender, RoutedEventArgs e)
        {
            // Subjects are imported only when the exam is modifiable.
            if (Exam.IsModifiable)
            {
                Misc.BeginModulesImport();
            }
        }

        private void _add_student(object sender, RoutedEventArgs e)
        {
            Misc.JumpToAddingStudent();
        }

        private void _import_students(object sender, RoutedEventArgs e)
        {
            Misc.BeginStudentImport(false);
        }

        internal override void OpenInWord()
        {
            var filename = Helpers.FileHelper.GetSaveLocation(null, ".docx", null);
            // The table is written only when a location was chosen and no file exists there yet;
            // otherwise nothing happens.
            if (filename != null && !System.IO.File.Exists(filename))
            {
                var table = new TextTable();
                table.Headers.Add(Properties.Resources.Student);
                table.Headers.Add(Properties.Resources.Score);
                foreach (var item in Model.Collection)
                {
                    // Scores are formatted with the current culture, so 12.5 becomes "12,5" under a
                    // French locale; an empty score leaves its cell empty, an absence shows OverrideString.
                    var value = item.Entry.Value;
                    table.Rows.Add(new[] { item.Student.FullName, EntryCell.Format(value) });
                }

                // The selected subject's name titles the document, which is saved and then opened
                // in Word.
                var wordTable = new WordTable(filename, Model.Module.Name, table);
                wordTable.Save();
                Helper.OpenInWord(filename, true);
            }
        }
    }
}
