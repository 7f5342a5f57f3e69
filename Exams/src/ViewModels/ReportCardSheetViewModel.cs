/*
 * Backs the report-card sheet. It holds the open class, the students the sheet lists (filtered by
 * the search box), the report context (a session's cards or the full year's) and the template.
 * Whenever the template, the context, the session or the selected students change, the template
 * is asked for the selected students' cards and FileChanged hands the file to the viewer. The
 * print commands are routed back to the sheet through Command; PrintEx and the export are done
 * here.
 */
using Exams.Commands;
using Exams.Data;
using Exams.Helpers;
using Exams.ReportCard;
using Exams.Views;
using Syncfusion.Pdf;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace Exams.ViewModels
{
    public class ReportCardSheetViewModel : DependencyObject
    {
        public static readonly DependencyProperty TemplateProperty = DependencyProperty.Register(nameof(Template), typeof(IUnifiedLocalReportCardTemplate), typeof(ReportCardSheetViewModel), new PropertyMetadata(null, _changed));
        public static readonly DependencyProperty ContextProperty = DependencyProperty.Register(nameof(Context), typeof(ReportCardContext), typeof(ReportCardSheetViewModel), new PropertyMetadata(ReportCardContext.Session, _changed));
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register(nameof(Session), typeof(SessionBase), typeof(ReportCardSheetViewModel), new PropertyMetadata(null, _changed));
        public static readonly DependencyProperty StudentsProperty = DependencyProperty.Register(nameof(Students), typeof(IEnumerable<Student>), typeof(ReportCardSheetViewModel), new PropertyMetadata(null, _changed));

        public ReportCardSheetViewModel()
        {
            Instance = Document.Current.Instance;
            StudentList = new ListCollectionView(Instance.Students);
            Session = Instance.Sessions.FirstOrDefault();
            PrintCommand = new BasicCommand(x => Command?.Invoke("Print"), x => Template != null);
            PrintExCommand = new BasicCommand(x => Command?.Invoke("PrintEx"));
            ExportCommand = new BasicCommand(_export);
        }

        /// <summary>
        /// Receives the path of each generated file.
        /// </summary>
        public Action<string> FileChanged { get; set; }

        /// <summary>
        /// Receives "Print" and "PrintEx", which the sheet carries out.
        /// </summary>
        public Action<string> Command { get; set; }

        public ICommand PrintCommand { get; }
        public ICommand PrintExCommand { get; }
        public ICommand ExportCommand { get; }

        public InstanceBase Instance { get; }

        /// <summary>
        /// The class's students as the sheet lists them; Filter narrows it.
        /// </summary>
        public ListCollectionView StudentList { get; }

        /// <summary>
        /// The file last shown in the viewer, which PrintEx prints.
        /// </summary>
        public string FilePath { get; private set; }

        public IUnifiedLocalReportCardTemplate Template
        {
            get { return (IUnifiedLocalReportCardTemplate)GetValue(TemplateProperty); }
            set { SetValue(TemplateProperty, value); }
        }

        public ReportCardContext Context
        {
            get { return (ReportCardContext)GetValue(ContextProperty); }
            set { SetValue(ContextProperty, value); }
        }

        public SessionBase Session
        {
            get { return (SessionBase)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// The selected students.
        /// </summary>
        public IEnumerable<Student> Students
        {
            get { return (IEnumerable<Student>)GetValue(StudentsProperty); }
            set { SetValue(StudentsProperty, value); }
        }

        public bool IsSession => Context == ReportCardContext.Session && Session != null;

        public bool IsGeneral => Context == ReportCardContext.General;

        static void _changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ReportCardSheetViewModel)._preview();
        }

        /// <summary>
        /// Keeps the students whose full name contains the text, whatever the case; an empty text
        /// shows them all.
        /// </summary>
        public void Filter(string text)
        {
            if (string.IsNullOrEmpty(text)) StudentList.Filter = null;
            else StudentList.Filter = x => (x as Student).FullName?.ToLower().Contains(text.ToLower()) == true;
        }

        public void DisplayManual(object obj)
        {
            new ReportCardUserManualCommand().Execute(Template);
        }

        /// <summary>
        /// The students are read at once, on this thread, since the template works on another one.
        /// </summary>
        async void _preview()
        {
            var students = Students?.ToArray();
            if (Template == null || students == null || students.Length == 0) return;
            var path = await GetReportCard(students);
            if (path == null) return;
            FilePath = path;
            FileChanged?.Invoke(path);
        }

        /// <summary>
        /// Gives the path of the file the template made for the students in the current context,
        /// or null when the context has none or the template failed, which is logged and shown.
        /// </summary>
        internal async Task<string> GetReportCard(IEnumerable<Student> students)
        {
            try
            {
                ReportCardQueryResponse response = null;
                if (IsSession)
                    response = await Template.GetSessionReportCard(Session, students);
                else if (IsGeneral)
                    response = await Template.GetGeneralReportCard(Instance, students);
                return response?.FilePath;
            }
            catch (Exception ex)
            {
                AppLog.Log("getting report card", ex);
                Forms.Show(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Prints the file shown in the viewer on the given printer without a dialog. With no
        /// printer yet, one is chosen first. Returns the printer used, for the sheet to keep.
        /// </summary>
        public string PrintEx(string printerName)
        {
            if (FilePath == null) return printerName;
            if (string.IsNullOrEmpty(printerName))
            {
                var selector = new PrinterSelector(true);
                selector.ShowDialog();
                if (selector.Printer == null) return printerName;
                printerName = selector.Printer.Name;
            }
            try
            {
                Process.Start(new ProcessStartInfo(FilePath) { Verb = "printto", Arguments = "\"" + printerName + "\"", UseShellExecute = true });
            }
            catch (Exception ex)
            {
                AppLog.Log("printing report card", ex);
                Forms.Show(ex.Message);
            }
            return printerName;
        }

        /// <summary>
        /// Saves the cards of the students chosen in the export dialog, either in one file (the
        /// students' files merged in order) or as one file per student, named after the student, in
        /// a chosen folder.
        /// </summary>
        async void _export(object obj)
        {
            if (Template == null) return;
            var dlg = new ReportCardExportDialog(Instance, Students, true);
            dlg.ShowDialog();
            if (dlg.DialogResult != true || dlg.Students == null || !dlg.Students.Any()) return;
            string folder = null, file = null;
            if (dlg.IndividualFiles)
            {
                var fb = new System.Windows.Forms.FolderBrowserDialog();
                if (fb.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
                folder = fb.SelectedPath;
            }
            else if ((file = FileHelper.GetSaveLocation(Instance.Name, ".pdf", null)) == null) return;
            var paths = new List<string>();
            foreach (var student in dlg.Students)
            {
                var path = await GetReportCard(new[] { student });
                if (path == null) continue;
                if (folder != null) File.Copy(path, Path.Combine(folder, student.FullName + ".pdf"), true);
                paths.Add(path);
            }
            if (file != null && paths.Any())
                PdfDocumentBase.Merge(paths.ToArray()).Save(file);
        }
    }
}
