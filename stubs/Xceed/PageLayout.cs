// A stand-in for the outside library Xceed DocX, which no registry here serves; only the members this program calls.
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Xceed.Document.NET
{
    /// <summary>The page set-up of the document's last section.</summary>
    public class PageLayout
    {
        readonly W.SectionProperties section;

        internal PageLayout(W.SectionProperties section)
        {
            this.section = section;
        }

        W.PageSize Size => section.GetFirstChild<W.PageSize>() ?? section.PrependChild(new W.PageSize { Width = 11906U, Height = 16838U });

        /// <summary>Landscape when the page is wider than high; changing it swaps width and height.</summary>
        public Orientation Orientation
        {
            get { return Size.Width > Size.Height ? Orientation.Landscape : Orientation.Portrait; }
            set
            {
                var size = Size;
                if (value != Orientation)
                {
                    var width = size.Width;
                    size.Width = size.Height;
                    size.Height = width;
                }
                size.Orient = value == Orientation.Landscape ? W.PageOrientationValues.Landscape : W.PageOrientationValues.Portrait;
            }
        }
    }
}
