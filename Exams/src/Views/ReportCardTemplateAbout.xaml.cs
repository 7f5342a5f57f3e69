/*
 * Shows an about box for a report-card template. It also offers a button that closes the box and
 * opens the manual on the current report-card sheet. A ReportCardTemplateInfo snapshot is built
 * before the window's XAML loads. The window then becomes its own DataContext, so bindings read
 * Info.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Exams.Views
{
    public partial class ReportCardTemplateAbout : Window
    {
        public ReportCardTemplateAbout(IUnifiedLocalReportCardTemplate template)
        {
            // Info is set before InitializeComponent and DataContext. Info has no change
            // notification, so it must hold its value by the time the bindings first read it.
            _load(template);
            Owner = Application.Current.MainWindow;
            InitializeComponent();
            DataContext = this;
        }

        private void _load(IUnifiedLocalReportCardTemplate template)
        {
            
            Info = new ReportCardTemplateInfo(template);
        }

        public ReportCardTemplateInfo Info
        {
            get;set;
        }

        private void _usermanual(object sender, RoutedEventArgs e)
        {
            // The manual is shown only when the viewer's current sheet is a ReportCardSheet.
            // Otherwise the click does nothing and the box stays open.
            if(Viewer.Current.Sheet != null)
            {
                var s = Viewer.Current.Sheet as ReportCardSheet;
                if(s != null)
                {
                    Close();
                    s.Model.DisplayManual(null);
                }
            }
            
        }

        /// <summary>
        /// Holds display values for a template. Only Icon and Name come from the template. The
        /// other properties are set to fixed values, with LastModified set to the moment of
        /// construction.
        /// </summary>
        public class ReportCardTemplateInfo
        {
            public ReportCardTemplateInfo(IUnifiedLocalReportCardTemplate template)
            {
                Icon = template.Icon;
                Name = template.Provider.Name;
                Version = "Unknown";
                Id = "Unknown";
                LastModified = DateTime.Now;
                Editor = "Unknown";
                HasUserManual = false;
            }
            public string Name
            {
                get; set;
            }
            public string Editor
            {
                get;set;
            }
            public DateTime LastModified
            {
                get;set;
            }
            public ImageSource Icon
            {
                get;set;
            }
            public string Version
            {
                get;set;
            }
            public string Id
            {
                get;set;
            }
            public bool HasUserManual
            {
                get;set;
            }
        }
    }
}
