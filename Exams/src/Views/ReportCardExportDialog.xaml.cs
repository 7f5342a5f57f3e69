/*
 * Lets the user confirm or change which students to include before report cards are exported, and
 * choose whether each gets a separate file. The caller reads Students and IndividualFiles after
 * the dialog closes with a true DialogResult. The students can be replaced by choosing from a
 * picker. The picker is fed from the given item: a class instance's students or a session.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Exams.Data;

namespace Exams.Views
{
    public partial class ReportCardExportDialog : Window
    {
        IIdentifiable Item;

        public static readonly DependencyProperty StudentsProperty =
            DependencyProperty.Register(
                name: "Students",
                propertyType: typeof(List<Student>),
                ownerType: typeof(ReportCardExportDialog),
                typeMetadata: new PropertyMetadata(propertyChangedCallback: null)
            );
        public static readonly DependencyProperty IndividualFilesProperty =
            DependencyProperty.Register(
                name: "IndividualFiles",
                propertyType: typeof(bool),
                ownerType: typeof(ReportCardExportDialog),
                typeMetadata: new PropertyMetadata(defaultValue: false)
            );

        public ReportCardExportDialog(IIdentifiable item,IEnumerable<Student> students,bool exporting = true)
        {
            Item = item;
            Exporting = exporting;
            Owner = Application.Current.MainWindow;
            // DataContext is set before InitializeComponent, so the XAML bindings resolve against
            // this dialog's own properties.
            DataContext = this;
            InitializeComponent();
            if (students != null)
            {
                // The list is copied, so changes made through the dialog do not alter the caller's
                // sequence. When students is null, Students stays null.
                Students = new List<Student>(students);
            }
        }
        /// <summary>
        /// This get-only property can be assigned only in the constructor. It stays fixed for the
        /// life of the dialog.
        /// </summary>
        public bool Exporting
        {
            get;
        }
        public List<Student> Students
        {
            get
            {
                return (List<Student>)GetValue(StudentsProperty);
            }
            set
            {
                SetValue(StudentsProperty, value);
            }
        }
        public bool IndividualFiles
        {
            get
            {
                return (bool)GetValue(IndividualFilesProperty);
            }
            set
            {
                SetValue(IndividualFilesProperty, value);
            }
        }

        private void _validate(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void _select(object sender, RoutedEventArgs e)
        {
            StudentPicker p;
            var c = Item as InstanceBase;
            if (c != null)
            {
                p = new StudentPicker(c.Students, true);
            }
            else
            {
                // When Item is neither an InstanceBase nor a SessionBase, the `as` cast passes
                // null to the picker.
                p = new StudentPicker((Item as SessionBase), true);
            }
            p.ShowDialog();
            
            // A null selection keeps the current list. Any other result is copied into a new list,
            // which gives the dependency property a new reference, so bindings refresh.
            if(p.SelectedStudents != null)
            {
                Students = new List<Student>(p.SelectedStudents);
            }

        }
    }
}
