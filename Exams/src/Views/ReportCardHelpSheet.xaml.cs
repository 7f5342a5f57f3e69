/*
 * Shows a report-card template's user manual in an embedded browser once the sheet has loaded. The
 * template's GetUserManual result is treated as a path or URI string and is handed straight to the
 * browser. A stream can also be shown by first writing it to a temporary .html file.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace Exams.Views
{
    /// <summary>
    /// Interaction logic for ReportCardHelpSheet.xaml
    /// </summary>
    public partial class ReportCardHelpSheet : SheetBase
    {
        IUnifiedLocalReportCardTemplate _template;

        public ReportCardHelpSheet(IUnifiedLocalReportCardTemplate template): base(SheetType.ReportCardHelp)
        {
            InitializeComponent();
            _template = template;
            Loaded += ReportCardHelpSheet_Loaded;
        }

        public override bool Shows(object param) => param == _template;

        private void ReportCardHelpSheet_Loaded(object sender, RoutedEventArgs e)
        {
            // The `as string` cast yields null for any non-string result. Uri's constructor then
            // throws on that null.
            _displayHTML(_template.GetUserManual() as string, null);
        }

        private void DisplayHtml(Stream stream, string preferenceId)
        {
            if(stream == null || stream == Stream.Null)
            {
                return;
            }

            // The .html extension makes the browser render the copied content as a web page.
            var path = System.IO.Path.GetTempFileName() + ".html";

            using (var fs = File.Create(path))
            {
                // The stream is rewound before copying, so it must be seekable.
                stream.Position = 0;
                stream.CopyTo(fs);
            }
            _displayHTML(path, preferenceId);
        }

        private void _displayHTML(string file,string preferenceId)
        {
            // new Uri needs an absolute path or URI; a relative one throws UriFormatException.
            _browser.Source = new Uri(file);
        }
    }
}
