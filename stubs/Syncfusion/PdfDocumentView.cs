// A stand-in for the outside library Syncfusion (PDF viewer, PDF and licensing), which no registry here serves; only the members this program calls.
using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media;
using PdfSharp.Pdf.IO;

namespace Syncfusion.Windows.PdfViewer
{
    /// <summary>
    /// Shows which PDF file is loaded and how many pages it has (read with PDFsharp); it draws no
    /// pages. ZoomTo scales that text.
    /// </summary>
    public class PdfDocumentView : ContentControl
    {
        public event EventHandler DocumentLoaded;

        /// <summary>The loaded document (a PDFsharp document), or null.</summary>
        public object LoadedDocument { get; private set; }

        public int ZoomPercentage { get; private set; } = 100;

        internal string FilePath { get; private set; }

        public void Load(string path)
        {
            Show(path, path == null ? null : Open(path));
        }

        public void ZoomTo(int zoomPercentage)
        {
            ZoomPercentage = zoomPercentage;
            if (Content is TextBlock text)
                text.LayoutTransform = new ScaleTransform(zoomPercentage / 100d, zoomPercentage / 100d);
        }

        internal static PdfSharp.Pdf.PdfDocument Open(string path)
        {
            return PdfReader.Open(path, PdfDocumentOpenMode.Import);
        }

        internal void Show(string path, PdfSharp.Pdf.PdfDocument document)
        {
            FilePath = path;
            LoadedDocument = document;
            Content = document == null ? null : new TextBlock { Text = Path.GetFileName(path) + " \u2014 " + document.PageCount + " p.", Margin = new System.Windows.Thickness(12) };
            ZoomTo(ZoomPercentage);
            if (document != null)
                DocumentLoaded?.Invoke(this, EventArgs.Empty);
        }
    }
}
