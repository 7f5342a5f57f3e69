// A stand-in for the outside library Xceed DocX, which no registry here serves; only the members this program calls.
using DocumentFormat.OpenXml;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Xceed.Document.NET
{
    /// <summary>
    /// A paragraph. FontSize and Bold format the text added last (by Append, AppendLine or
    /// InsertParagraph).
    /// </summary>
    public class Paragraph
    {
        internal readonly W.Paragraph Element;
        W.Run last;
        Alignment alignment;

        internal Paragraph(W.Paragraph element)
        {
            Element = element;
        }

        W.ParagraphProperties Properties => Element.ParagraphProperties ?? (Element.ParagraphProperties = new W.ParagraphProperties());

        W.RunProperties Format => last == null ? new W.RunProperties() : last.RunProperties ?? (last.RunProperties = new W.RunProperties());

        /// <summary>
        /// The getter gives the value last set through this object, so a Paragraph made over an
        /// existing element, as Document.SetDirection does, reports left in this stub, unlike Xceed
        /// DocX, which reads the justification from the paragraph.
        /// </summary>
        public Alignment Alignment
        {
            get { return alignment; }
            set
            {
                alignment = value;
                Properties.Justification = new W.Justification { Val = value == Alignment.center ? W.JustificationValues.Center : value == Alignment.right ? W.JustificationValues.Right : value == Alignment.both ? W.JustificationValues.Both : W.JustificationValues.Left };
            }
        }

        public Direction Direction
        {
            get { return Element.ParagraphProperties?.BiDi == null ? Direction.LeftToRight : Direction.RightToLeft; }
            set { Properties.BiDi = value == Direction.RightToLeft ? new W.BiDi() : null; }
        }

        public Paragraph Append(string text)
        {
            last = Element.AppendChild(new W.Run(new W.Text(text) { Space = SpaceProcessingModeValues.Preserve }));
            return this;
        }

        public Paragraph AppendLine()
        {
            last = Element.AppendChild(new W.Run(new W.Break()));
            return this;
        }

        /// <summary>The size in points.</summary>
        public Paragraph FontSize(double fontSize)
        {
            var halfPoints = ((int)(fontSize * 2)).ToString();
            Format.FontSize = new W.FontSize { Val = halfPoints };
            Format.FontSizeComplexScript = new W.FontSizeComplexScript { Val = halfPoints };
            return this;
        }

        public Paragraph Bold(bool isBold)
        {
            Format.Bold = isBold ? new W.Bold() : null;
            Format.BoldComplexScript = isBold ? new W.BoldComplexScript() : null;
            return this;
        }
    }
}
