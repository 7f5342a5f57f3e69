/*
 * Shows the student cards of the open class. The templates are those of StudentCardHub; the first
 * one is chosen at start. Selecting a student previews that student's card, and Print or Save
 * make one document with the cards of all the selected students. Back switches the preview and
 * the documents to the back of the cards.
 */
using Exam.StudentCard;
using Exams.Data;
using Exams.Helpers;
using Exams.Models;
using Syncfusion.Windows.PdfViewer;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Exams.Views
{
    public partial class StudentCardSheet : SheetBase
    {
        static readonly PdfViewerControl printer = new PdfViewerControl();

        public static readonly DependencyProperty CardTemplateProperty = DependencyProperty.Register(nameof(CardTemplate), typeof(LocalStudentCardTemplate), typeof(StudentCardSheet), new PropertyMetadata(null, _templateChanged));
        public static readonly DependencyProperty BackProperty = DependencyProperty.Register(nameof(Back), typeof(bool), typeof(StudentCardSheet), new PropertyMetadata(false, _backChanged));

        public StudentCardSheet() : base(SheetType.StudentCard)
        {
            Instance = Document.Current.Instance;
            DataContext = this;
            InitializeComponent();
            CardTemplate = StudentCardHub.Templates.FirstOrDefault();
            StudentCardHub.Modified += _pickTemplate;
        }

        /// <summary>
        /// After each load of the providers, the first template when the sheet has none or its own is gone
        /// </summary>
        void _pickTemplate()
        {
            if (!StudentCardHub.Templates.Contains(CardTemplate))
                CardTemplate = StudentCardHub.Templates.FirstOrDefault();
        }

        public override void Dispose()
        {
            StudentCardHub.Modified -= _pickTemplate;
            base.Dispose();
        }

        public InstanceBase Instance { get; }

        public LocalStudentCardTemplate CardTemplate
        {
            get { return (LocalStudentCardTemplate)GetValue(CardTemplateProperty); }
            set { SetValue(CardTemplateProperty, value); }
        }

        public bool Back
        {
            get { return (bool)GetValue(BackProperty); }
            set { SetValue(BackProperty, value); }
        }

        /// <summary>
        /// Tells the template's provider where the class's photos are: the folder ImageHub keeps
        /// them in, each named by the student's Uid with the extension it was added with.
        /// </summary>
        static void _templateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sheet = d as StudentCardSheet;
            if (sheet.CardTemplate != null)
            {
                sheet.CardTemplate.Provider.Provider.ConfigurePhotoPath(Path.GetDirectoryName(ImageHub.GetImagePath(sheet.Instance, string.Empty)), "Uid", null);
            }
            sheet._refresh();
        }

        static void _backChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as StudentCardSheet)._refresh();
        }

        void _selectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _refresh();
        }

        void _refresh()
        {
            var student = _students.SelectedItem as Student;
            if (CardTemplate == null || student == null) return;
            var path = _getFile(() => CardTemplate.GetPreview(Instance, student, Back));
            if (path != null) _preview.Load(path);
        }

        /// <summary>
        /// Gives the path of the file the plug-in made, or null when it made none or failed, which
        /// is logged and shown.
        /// </summary>
        static string _getFile(Func<StudentCardQueryResponse> query)
        {
            try
            {
                return query()?.FilePath;
            }
            catch (Exception ex)
            {
                AppLog.Log("getting student card", ex);
                Forms.Show(ex.Message);
                return null;
            }
        }

        string _getDocument()
        {
            var students = _students.SelectedItems.Cast<Student>().ToArray();
            if (CardTemplate == null || students.Length == 0) return null;
            return _getFile(() => CardTemplate.GetDocument(Instance, students, Back));
        }

        async void _print(object sender, RoutedEventArgs e)
        {
            var path = _getDocument();
            if (path == null) return;
            try
            {
                await printer.LoadAsync(path);
                printer.Print(true);
            }
            catch (Exception ex)
            {
                AppLog.Log("printing student cards", ex);
                Forms.Show(ex.Message);
            }
        }

        void _save(object sender, RoutedEventArgs e)
        {
            var path = _getDocument();
            if (path == null) return;
            var file = FileHelper.GetSaveLocation(Instance.Name, Path.GetExtension(path), null);
            if (file != null) File.Copy(path, file, true);
        }

        void _providers(object sender, RoutedEventArgs e)
        {
            new StudentCardProvidersAssistant().Present();
        }
    }
}
