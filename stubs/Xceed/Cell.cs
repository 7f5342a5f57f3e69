// A stand-in for the outside library Xceed DocX, which no registry here serves; only the members this program calls.
using System;
using System.Collections.Generic;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Xceed.Document.NET
{
    /// <summary>A table cell holding one paragraph. Margins are in points.</summary>
    public class Cell
    {
        internal readonly W.TableCell Element;
        readonly W.TableCellProperties properties = new W.TableCellProperties();
        System.Drawing.Color fillColor;
        double marginLeft, marginRight, marginTop, marginBottom;

        internal Cell()
        {
            var p = new W.Paragraph();
            Element = new W.TableCell(properties, p);
            Paragraphs.Add(new Paragraph(p));
        }

        public List<Paragraph> Paragraphs { get; } = new List<Paragraph>();

        /// <summary>The cell's share of the table's width, in percent.</summary>
        internal float Width
        {
            set { properties.TableCellWidth = new W.TableCellWidth { Width = ((int)(value * 50)).ToString(), Type = W.TableWidthUnitValues.Pct }; }
        }

        public System.Drawing.Color FillColor
        {
            get { return fillColor; }
            set
            {
                fillColor = value;
                properties.Shading = new W.Shading { Val = W.ShadingPatternValues.Clear, Color = "auto", Fill = $"{value.R:X2}{value.G:X2}{value.B:X2}" };
            }
        }

        public double MarginLeft
        {
            get { return marginLeft; }
            set { Margins.LeftMargin = new W.LeftMargin { Width = Twips(marginLeft = value), Type = W.TableWidthUnitValues.Dxa }; }
        }

        public double MarginRight
        {
            get { return marginRight; }
            set { Margins.RightMargin = new W.RightMargin { Width = Twips(marginRight = value), Type = W.TableWidthUnitValues.Dxa }; }
        }

        public double MarginTop
        {
            get { return marginTop; }
            set { Margins.TopMargin = new W.TopMargin { Width = Twips(marginTop = value), Type = W.TableWidthUnitValues.Dxa }; }
        }

        public double MarginBottom
        {
            get { return marginBottom; }
            set { Margins.BottomMargin = new W.BottomMargin { Width = Twips(marginBottom = value), Type = W.TableWidthUnitValues.Dxa }; }
        }

        W.TableCellMargin Margins => properties.TableCellMargin ?? (properties.TableCellMargin = new W.TableCellMargin());

        static string Twips(double points)
        {
            return ((int)Math.Round(points * 20)).ToString();
        }
    }
}
