// A stand-in for the outside library Xceed DocX, which no registry here serves; only the members this program calls.
using System.IO;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Xceed.Words.NET
{
    /// <summary>Makes a Word document, empty (A4 portrait) or read from a file.</summary>
    public class DocX : Xceed.Document.NET.Document
    {
        DocX(byte[] package, string fileName) : base(package, fileName)
        {
        }

        /// <summary>Makes an empty document in memory; Save writes it to fileName.</summary>
        public static DocX Create(string fileName)
        {
            using (var stream = new MemoryStream())
            {
                using (var word = WordprocessingDocument.Create(stream, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
                    word.AddMainDocumentPart().Document = new W.Document(new W.Body(new W.SectionProperties(
                        new W.PageSize { Width = 11906U, Height = 16838U },
                        new W.PageMargin { Top = 1440, Right = 1440U, Bottom = 1440, Left = 1440U, Header = 720U, Footer = 720U, Gutter = 0U })));
                return new DocX(stream.ToArray(), fileName);
            }
        }

        public static DocX Load(string fileName)
        {
            return new DocX(File.ReadAllBytes(fileName), fileName);
        }
    }
}
