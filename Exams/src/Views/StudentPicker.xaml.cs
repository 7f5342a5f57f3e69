/*
 * Window that lists students, filters them by the name prefix in the search box, and returns
 * either one student or a list depending on SelectMany. Each constructor fills Students first.
 * _init then restores the saved layout and attaches the filter to the collection's default view,
 * so the collection must be in place before _init runs. Validating copies the selection into
 * SelectedStudent or SelectedStudents and closes the window; closing any other way leaves both
 * null. The window layout is saved when the window closes.
 */
using Exams.Controls;
using Exams.Data;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Windows.Data;
using System.ComponentModel;
using System.Windows;

namespace Exams.Views
{
    public partial class StudentPicker : CustomWindow, IPreferences
    {
        public ObservableCollection<Student> Students { get; private set; } =
            new ObservableCollection<Student>();

        private CollectionView View;

        public StudentPicker()
        {
            InitializeComponent();
            _init();
        }

        public StudentPicker(SessionBase session, bool many = false)
        {
            SelectMany = many;
            InitializeComponent();
            _pour(session.Students);
            _init();
        }

        public StudentPicker(IEnumerable<Student> students, bool many = false)
        {
            SelectMany = many;
            InitializeComponent();
            _pour(students);
            _init();
        }

        public StudentPicker(InstanceBase level, Predicate<Student> critera = null, bool many = false)
        {
            Owner = System.Windows.Application.Current.MainWindow;
            SelectMany = many;
            // Without criteria, the level's own collection is assigned directly rather than
            // copied, so the filter set in _init goes on that same collection's default view.
            if (critera == null)
                Students = level.Students;
            else
                _pour(level.Students.Where(x => critera(x)));

            InitializeComponent();
            _init();
        }

        private void _setPreferences()
        {
            PreferenceFactory.RestoreWindowLayout(PreferenceFactory.Query(this), this);
        }

        private InstanceBase Level{get; set;}

        private void _pour(IEnumerable<Student> students)
        {
            foreach (var s in students)
                Students.Add(s);
        }

        private void _init()
        {
            _setPreferences();
            // Set after the layout restore so the window keeps its restored size instead of
            // resizing to fit its content.
            SizeToContent = SizeToContent.Manual;
            ResizeMode = ResizeMode.CanResizeWithGrip;
            View = CollectionViewSource.GetDefaultView(Students) as CollectionView;
            View.Filter = _Filter;
        }

        private bool _Filter(object obj)
        {
            var s = obj as Student;
            if (s != null)
            {
                // Case-insensitive prefix match on the full name: search text "ann" keeps "Anna
                // Smith" but not "Joanne". Null search text matches every student.
                return s.FullName.ToLower().StartsWith(Box.SearchText?.ToLower() ?? string.Empty);
            }
            return false;
        }

        public bool SelectMany { get; }

        public IEnumerable<Student> SelectedStudents { get; private set; }

        public Student SelectedStudent { get; private set; }

        public string PreferenceId => "s_pic";
        
        private void FilterBox_Searching(object sender, string value)
        {
            View?.Refresh();
        }

        private void _validate(object sender, RoutedEventArgs e)
        {
            // In single mode, SelectedItem is null when nothing is selected.
            if (!SelectMany)
                SelectedStudent = _lv.SelectedItem as Student;
            else
                SelectedStudents = _lv.SelectedItems.Cast<Student>().ToList();

            Close();
        }

        public void Dispose()
        {
            Level = null;
            Students = null;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            PreferenceFactory.Save(this);
        }
        public void GetPreferences(IDictionary<string, object> h)
        {
            PreferenceFactory.AddWindowLayout(this, h);
        }
    }
}
