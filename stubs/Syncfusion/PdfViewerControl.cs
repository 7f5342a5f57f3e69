// A stand-in for the outside library Syncfusion (PDF viewer, PDF and licensing), which no registry here serves; only the members this program calls.
using System.Diagnostics;
using System.Threading.Tasks;

namespace Syncfusion.Windows.PdfViewer
{
    /// <summary>
    /// A PdfDocumentView that loads off the UI thread and prints by handing the loaded file to the
    /// system's print handler for PDF files.
    /// </summary>
    public class PdfViewerControl : PdfDocumentView
    {
        public async Task LoadAsync(string path)
        {
            var document = await Task.Run(() => Open(path));
            Show(path, document);
        }

        /// <summary>The system's print handler decides whether a print dialog is shown.</summary>
        public void Print(bool showPrintDialog)
        {
            Process.Start(new ProcessStartInfo(FilePath) { Verb = "print", UseShellExecute = true });
        }
    }
}
