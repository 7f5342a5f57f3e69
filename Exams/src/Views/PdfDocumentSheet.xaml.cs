/*
 * Shows a PDF on a sheet and keeps its zoom level between sessions. Setting FilePath loads the
 * file into the viewer. Once the document has loaded, the stored Scale is applied as a zoom
 * percentage. Later changes to Scale play a short stretch animation first and then apply the real
 * zoom. The Scale value is read from preferences when the sheet is built and written back when it
 * is disposed.
 */
using System;
using System.Windows;

namespace Exams.Views
{
    public partial class PdfDocumentSheet : SheetBase, IPreferences
    {
        /// <summary>
        /// The change callback loads the new path into the viewer on every assignment. No zoom is
        /// applied here; that waits for the viewer's DocumentLoaded handler.
        /// </summary>
        public static readonly DependencyProperty FilePathProperty = 
            DependencyProperty.Register(
                name:"FilePath", 
                propertyType:typeof(string), 
                ownerType:typeof(PdfDocumentSheet),
                typeMetadata:new PropertyMetadata(defaultValue:null,propertyChangedCallback:_fileChanged)
                );

        public PdfDocumentSheet() : base(SheetType.PdfViewer)
        {
            InitializeComponent();
            // Runs after InitializeComponent, since setting Scale can reach OnPropertyChanged,
            // which reads the pdf element. The LoadedDocument guard there stops any animation
            // before a file is loaded.
            _setPreferences();
        }

        private void _setPreferences()
        {
            var p = PreferenceFactory.Query(this);
            // The "Scale" key matches the one written in GetPreferences. When nothing is stored,
            // the scale is 1.0, which is 100%.
            Scale = p.Get<double>("Scale", 1.0);
        }
        public string PreferenceId
        {
            get
            {
                return "Sheets/PdfReader";
            }
        }
        public override void Dispose()
        {
            base.Dispose();
            PreferenceFactory.Save(this);
        }
        public void GetPreferences(System.Collections.Generic.IDictionary<string, object> h)
        {
            h.Add("Scale", Scale);
        }
        public string FilePath
        {
            get { return (string)GetValue(FilePathProperty); }
            set { SetValue(FilePathProperty, value); }
        }

        static void _fileChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PdfDocumentSheet).pdf.Load(e.NewValue as string);
        }

        void Zoom()
        {
            pdf.RenderTransform = new System.Windows.Media.ScaleTransform();
            // The viewer takes a whole percentage, so the value is truncated. For example, a Scale
            // of 1.255 becomes 125.
            pdf.ZoomTo((int)(Scale * 100));
        }

        void pdf_DocumentLoaded(object sender, EventArgs args)
        {
            Zoom();
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Scale changes made before a document has loaded are not animated. The loaded handler
            // applies them through Zoom instead.
            if (e.Property == SheetBase.ScaleProperty && pdf.LoadedDocument != null)
            {
                _beginScaleAnimation();
            }
        }

        private void _beginScaleAnimation()
        {
            var st = new System.Windows.Media.Animation.Storyboard();
            // Gives the stretch still needed on top of the current zoom. For example, a Scale of
            // 2.0 at a ZoomPercentage of 100 gives p = 2, and a Scale of 1.0 at 200% gives p =
            // 0.5.
            var p = Scale / (pdf.ZoomPercentage / 100.0);
            var ah = new System.Windows.Media.Animation.DoubleAnimation()
            {
                To = p,
                Duration = TimeSpan.FromSeconds(.3)
            };
            var av = new System.Windows.Media.Animation.DoubleAnimation()
            {
                To = p,
                Duration = TimeSpan.FromSeconds(.3)
            };
            st.Children.Add(ah);
            st.Children.Add(av);
            // Both animations need pdf's LayoutTransform to be a transform with ScaleX and ScaleY
            // properties.
            System.Windows.Media.Animation.Storyboard.SetTargetProperty(ah, new PropertyPath("LayoutTransform.ScaleX"));
            System.Windows.Media.Animation.Storyboard.SetTargetProperty(av, new PropertyPath("LayoutTransform.ScaleY"));
            // With Stop, the layout scale returns to its base value when the animation ends. The
            // completion handler then applies the real zoom, so the stretch is not applied on top
            // of the new zoom.
            st.FillBehavior = System.Windows.Media.Animation.FillBehavior.Stop;
            st.Completed += St_Completed;
            st.Begin(pdf);

        }

        private void St_Completed(object sender, EventArgs e)
        {
            (sender as System.Windows.Media.Animation.ClockGroup).Completed -= St_Completed;
            Dispatcher.Invoke(() =>
            {
                Zoom();
            });
        }
    }
}
