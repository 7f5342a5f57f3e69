// A stand-in for the outside library Syncfusion (PDF viewer, PDF and licensing), which no registry here serves; only the members this program calls.
using PdfSharp.Pdf.IO;

namespace Syncfusion.Pdf
{
    /// <summary>A PDF document made by merging files, saved through PDFsharp.</summary>
    public class PdfDocumentBase
    {
        readonly PdfSharp.Pdf.PdfDocument document = new PdfSharp.Pdf.PdfDocument();

        /// <summary>Puts the pages of all the files, in order, into one document.</summary>
        public static PdfDocumentBase Merge(string[] paths)
        {
            var merged = new PdfDocumentBase();
            foreach (var path in paths)
                foreach (var page in PdfReader.Open(path, PdfDocumentOpenMode.Import).Pages)
                    merged.document.AddPage(page);
            return merged;
        }

        public void Save(string fileName)
        {
            document.Save(fileName);
        }
    }
}
