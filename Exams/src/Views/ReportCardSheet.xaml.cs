/*
 * Shows a student's report card PDF beside a multi-select student list, and prints cards for the
 * chosen students. The constructor loads the saved zoom and printer name. It then gives the view
 * model two callbacks: one loads each generated file into the viewer, the other routes Print and
 * PrintEx commands back here. Print asks the template for one PDF per student, merges them into a
 * temporary file and prints it through a shared viewer control. Changing Scale plays a short
 * animation on the viewer and then applies the real zoom, and Dispose saves the zoom and printer
 * name.
 */
namespace Exams.Views
{
    using Exams.ReportCard;
    using Exams.ViewModels;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using Syncfusion.Pdf;
    using Syncfusion.Windows.PdfViewer;

    /// <summary>
    /// Interaction logic for ReportCardSheet.xaml
    /// </summary>
    public sealed partial class ReportCardSheet : SheetBase, IRefresh, IPreferences
    {
        #region Manage Print

        static readonly PdfViewerControl printS = new PdfViewerControl();
        static readonly PdfViewerControl printM = new PdfViewerControl();

        /// <summary>
        /// Read from preferences at start-up, passed to the view model's PrintEx, which gives back
        /// the printer it used, and written back by GetPreferences.
        /// </summary>
        string DefaultPrinterName;

        #endregion

        public static readonly DependencyProperty ModelProperty =
                DependencyProperty.Register(nameof(Model), typeof(ReportCardSheetViewModel), typeof(ReportCardSheet), new PropertyMetadata(null));

        public string PreferenceId { get; } = "Spaces/ReportCard";
        /// <summary>
        /// Defaults to true, which matches the 300-wide student column declared in the XAML.
        /// </summary>
        public static readonly DependencyProperty IsStudentListVisibleProperty =
                DependencyProperty.Register(nameof(IsStudentListVisible), typeof(bool), typeof(ReportCardSheet), new PropertyMetadata(true, _studentListVisibleChanged));
        /// <summary>
        /// Class constructor. It sets initial values for private members.
        /// </summary>
        public ReportCardSheet() : base(SheetType.ReportCard)
        {
            // Set before InitializeComponent so the XAML bindings resolve against this sheet and
            // its Model.
            DataContext = this;
            InitializeComponent();
            this.Footer = new ReportCardSheetFooter(this);
            this.Model = new ReportCardSheetViewModel();
            _initialize();
        }

        /// <summary>
        /// this makes the first initialization of the sheet.
        /// </summary>
        void _initialize()
        {
            // Preferences are read first so Scale already holds the saved zoom when the first
            // document loads.
            this._setPreferences();
            this.Model.FileChanged = this.FileChanged;
            this.Model.Command = this._command;
            // When the hub is already loaded the template is chosen right away; Modified, raised
            // when a load finishes (after start, an install or a delete), runs _setModel again.
            ReportCardHub.Modified += this._setModel;
            if (!ReportCardHub.IsLoaded)
                ReportCardHub.Load(false);
            else
                this._setModel();
        }

        void _command(string action)
        {
            switch (action)
            {
                case "Print":
                    this._printDocument();
                    break;
                case "PrintEx":
                    this._printEx();
                    break;
            }
        }

        void _printEx()
        {
            this.DefaultPrinterName = Model.PrintEx(this.DefaultPrinterName);
        }

        void _printDocument()
        {
            var dlg = new ReportCardExportDialog(Model.Instance, Model.Students, false);
            dlg.ShowDialog();
            // A dialog closed without a result counts as Cancel; printing needs a true result and
            // at least one student.
            if (!dlg.DialogResult.HasValue || !dlg.DialogResult.Value)
                return;
            if (dlg.Students != null && dlg.Students.Any())
            {
                multipleStudentPrint(dlg.Students);
            }
        }
        async void multipleStudentPrint(IEnumerable<Student> students)
        {
            string destinationFile = System.IO.Path.GetTempFileName() + ".pdf";
            List<string> paths = new List<string>();
            // The template requests, the merge, the save, loading and printing are guarded;
            // failures there are logged and shown as a message.
            try
            {
                // One template request per student, awaited in turn, each giving its own file; if the
                // model is neither session nor general, no paths are collected and nothing prints.
                foreach (var stu in students)
                {
                    if (Model.IsSession)
                    {
                        ReportCardQueryResponse response = await Model.Template.GetSessionReportCard(Model.Session, new Student[] { stu });
                        paths.Add(response.FilePath);
                    }
                    else if (Model.IsGeneral)
                    {
                        var response = await Model.Template.GetGeneralReportCard(Model.Instance, new Student[] { stu });
                        paths.Add(response.FilePath);
                    }
                }
                if (!paths.Any())
                    return;
                // Combines the per-student files, in the order the dialog returned the students, into
                // one document so a single print job covers them all.
                var result = PdfDocumentBase.Merge(paths.ToArray());
                result.Save(destinationFile);
                await printM.LoadAsync(destinationFile);
                printM.Print(true);
            }
            catch (Exception ex)
            {
                AppLog.Log($"printing multiple student", ex);
                Forms.Show(ex.Message);
            }

        }


        /// <summary>
        /// Sets preferences for this instance
        /// </summary>
        void _setPreferences()
        {
            var pref = PreferenceFactory.Query(this);
            this.Scale = pref.Get<double>("Scale", 1.0);
            this.DefaultPrinterName = pref.Get<string>("PrinterName", string.Empty);
        }

        /// <summary>
        /// check when report card hub has been loaded, define which class to load in the viewer from the top student setting.
        /// </summary>
        /// <param name="obj"></param>
        void Current_Loaded(ReportCardHub obj)
        {
            _setModel();
        }

        /// <summary>
        /// Set the view model object and bind related events.
        /// </summary>
        void _setModel()
        {

            IUnifiedLocalReportCardTemplate temp = null;
            // The first template in the hub is used when the one chosen is no longer there; with
            // none, Model.Template is left unchanged.
            if (ReportCardHub.Templates.Any())
                temp = ReportCardHub.Templates[0];
            // Model is a dependency property, which WPF allows only on the thread that owns the
            // sheet, so the assignment is marshalled there through the Dispatcher.
            this.Dispatcher.Invoke(() =>
            {
                if (temp != null && !ReportCardHub.Templates.Contains(Model.Template))
                    Model.Template = temp;
            });
        }




        /// <summary>
        /// Get or Set the sheet view model
        /// </summary>
        public ReportCardSheetViewModel Model
        {
            get { return (ReportCardSheetViewModel)this.GetValue(ModelProperty); }
            set { this.SetValue(ModelProperty, value); }
        }





        /// <summary>
        /// Change in file following by opening document  file
        /// </summary>
        /// <param name="path">File full name of the document.</param>
        void FileChanged(string path)
        {
            this.pdf.Load(path);
        }

        public override void Dispose()
        {
            ReportCardHub.Modified -= this._setModel;
            base.Dispose();
            PreferenceFactory.Save(this);
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == ScaleProperty)
            {
                // With no document there is nothing to animate; the zoom is applied instead once a
                // document loads, through pdf_DocumentLoaded.
                if (this.pdf.LoadedDocument == null)
                    return;
                this._beginScaleAnimation();
            }
        }

        void _beginScaleAnimation()
        {
            Storyboard sb = new Storyboard();
            // The factor is the target zoom relative to the current zoom, so the animation
            // previews the change from what is on screen. With Scale 1.5 and the viewer at 100
            // percent it grows to 1.5; at 150 percent it stays at 1.
            var sf = this.Scale / (pdf.ZoomPercentage / 100d);
            var animX = new DoubleAnimation() { To = sf, Duration = TimeSpan.FromSeconds(.3) };
            var animY = new DoubleAnimation() { To = sf, Duration = TimeSpan.FromSeconds(.3) };
            sb.Children.Add(animX);
            sb.Children.Add(animY);
            Storyboard.SetTargetProperty(animX, new PropertyPath("LayoutTransform.ScaleX"));
            Storyboard.SetTargetProperty(animY, new PropertyPath("LayoutTransform.ScaleY"));
            // FillBehavior.Stop drops the animated scale when the storyboard ends, so the preview
            // does not stack on top of the real zoom that Zoom applies next.
            sb.FillBehavior = FillBehavior.Stop;
            sb.Completed += St_Completed;
            sb.Begin(pdf);
        }

        /// <summary>
        /// The sender is the storyboard's clock group; the handler is unhooked from it so each
        /// storyboard fires only once, and then the zoom is applied through the Dispatcher.
        /// </summary>
        void St_Completed(object sender, EventArgs e)
        {
            (sender as ClockGroup).Completed -= St_Completed;
            this.Dispatcher.Invoke(() =>
            {
                this.Zoom();
            });
        }

        void Zoom()
        {
            pdf.RenderTransform = new ScaleTransform();
            // Scale is a factor, but ZoomTo takes a whole percentage and the cast truncates: 1.255
            // becomes 125.
            this.pdf.ZoomTo((int)(this.Scale * 100));
        }

        void pdf_DocumentLoaded(object sender, EventArgs args)
        {
            Zoom();
        }

        public void Refresh()
        {

        }

        public void Refresh(params object[] items)
        {

        }

        public void GetPreferences(IDictionary<string, object> h)
        {
            // Uses the same keys that _setPreferences reads, so saved values come back on the next
            // start.
            h.Add("Scale", this.Scale);
            h.Add("PrinterName", this.DefaultPrinterName);
        }

        private void FilterBox_Searching(object sender, string value)
        {
            this.Model?.Filter(value);
        }



        public bool IsStudentListVisible
        {
            get { return (bool)this.GetValue(IsStudentListVisibleProperty); }
            set { this.SetValue(IsStudentListVisibleProperty, value); }
        }

        static void _studentListVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var rc = d as ReportCardSheet;
            if ((bool)e.NewValue)
            {
                // 300 restores the width declared in the XAML; 0 collapses the column.
                rc.StudentListPane.Width = new GridLength(300);
            }
            else
            {
                rc.StudentListPane.Width = new GridLength(0);
            }
        }

        private void SView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Cast is deferred, so Model.Students reads the list's live selection whenever it is
            // enumerated, including when the print dialog gets it. Every selected item must be a
            // Student, or that enumeration throws.
            Model.Students = this.SView.SelectedItems.Cast<Student>();
        }
    }

}
