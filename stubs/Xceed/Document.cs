// A stand-in for the outside library Xceed DocX, which no registry here serves; only the members this program calls.
using System;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Xceed.Document.NET
{
    /// <summary>
    /// A Word document held in memory: its body is edited here and written back into a copy of
    /// the package it was made from (so styles and other parts are kept) on Save or SaveAs.
    /// </summary>
    public class Document
    {
        readonly byte[] package;
        readonly string fileName;
        readonly W.Document main;
        readonly W.SectionProperties section;
        Direction direction;

        internal Document(byte[] package, string fileName)
        {
            this.package = package;
            this.fileName = fileName;
            using (var stream = new MemoryStream(package, false))
            using (var word = WordprocessingDocument.Open(stream, false))
                main = (W.Document)word.MainDocumentPart.Document.CloneNode(true);
            section = main.Body.Elements<W.SectionProperties>().LastOrDefault() ?? main.Body.AppendChild(new W.SectionProperties());
            PageLayout = new PageLayout(section);
        }

        public PageLayout PageLayout { get; }

        /// <summary>Sets the direction of every paragraph, and of those inserted later.</summary>
        public void SetDirection(Direction direction)
        {
            this.direction = direction;
            foreach (var p in main.Body.Descendants<W.Paragraph>())
                new Paragraph(p).Direction = direction;
        }

        public Paragraph InsertParagraph(string text = "")
        {
            var p = new Paragraph(new W.Paragraph());
            if (text.Length > 0)
                p.Append(text);
            if (direction == Direction.RightToLeft)
                p.Direction = direction;
            section.InsertBeforeSelf(p.Element);
            return p;
        }

        /// <summary>Ends the current section here; the next one starts on a new page with the same layout.</summary>
        public void InsertSectionPageBreak()
        {
            section.InsertBeforeSelf(new W.Paragraph(new W.ParagraphProperties(section.CloneNode(true))));
        }

        /// <summary>Makes a table of empty cells, each with one paragraph; InsertTable puts it in.</summary>
        public Table AddTable(int rowCount, int columnCount)
        {
            return new Table(rowCount, columnCount);
        }

        public Table InsertTable(Table t)
        {
            section.InsertBeforeSelf(t.Element);
            return t;
        }

        /// <summary>Replaces the text, taken literally, in every paragraph of the body, even where it runs across several runs.</summary>
        public void ReplaceText(string searchValue, string newValue)
        {
            foreach (var p in main.Body.Descendants<W.Paragraph>())
            {
                var texts = p.Descendants<W.Text>().ToList();
                var all = string.Concat(texts.Select(t => t.Text));
                for (int at = all.IndexOf(searchValue, StringComparison.Ordinal); searchValue.Length > 0 && at >= 0; at = all.IndexOf(searchValue, at + newValue.Length, StringComparison.Ordinal))
                {
                    int pos = 0;
                    foreach (var t in texts)
                    {
                        int length = t.Text.Length, start = Math.Max(at, pos), end = Math.Min(at + searchValue.Length, pos + length);
                        if (start < end)
                        {
                            t.Text = t.Text.Substring(0, start - pos) + (start == at ? newValue : "") + t.Text.Substring(end - pos);
                            t.Space = SpaceProcessingModeValues.Preserve;
                        }
                        pos += length;
                    }
                    all = string.Concat(texts.Select(t => t.Text));
                }
            }
        }

        public void Save()
        {
            SaveAs(fileName);
        }

        public void SaveAs(string filename)
        {
            using (var stream = new MemoryStream())
            {
                stream.Write(package, 0, package.Length);
                using (var word = WordprocessingDocument.Open(stream, true))
                    ((W.Document)main.CloneNode(true)).Save(word.MainDocumentPart);
                File.WriteAllBytes(filename, stream.ToArray());
            }
        }
    }
}
