// A stand-in for the outside library Xceed DocX, which no registry here serves; only the members this program calls.
using System;
using System.Collections.Generic;
using System.Linq;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Xceed.Document.NET
{
    /// <summary>A table as wide as the text, its columns equal until SetWidthsPercentage.</summary>
    public class Table
    {
        /// <summary>The text width of an A4 portrait page in twips, for the column grid; Word and others stretch it to 100%.</summary>
        const int GridWidth = 9026;

        internal readonly W.Table Element;
        readonly W.TableProperties properties = new W.TableProperties(new W.TableWidth { Width = "5000", Type = W.TableWidthUnitValues.Pct });
        readonly W.TableGrid grid = new W.TableGrid();
        TableDesign design;
        string customTableDesignName;

        internal Table(int rowCount, int columnCount)
        {
            for (int j = 0; j < columnCount; j++)
                grid.Append(new W.GridColumn { Width = (GridWidth / columnCount).ToString() });
            Element = new W.Table(properties, grid);
            for (int i = 0; i < rowCount; i++)
            {
                Rows.Add(new Row(columnCount));
                Element.Append(Rows[i].Element);
            }
        }

        public List<Row> Rows { get; } = new List<Row>();

        /// <summary>LightGridAccent3 names that style and draws its grid (single olive-green lines).</summary>
        public TableDesign Design
        {
            get { return design; }
            set
            {
                design = value;
                bool lightGrid = value == TableDesign.LightGridAccent3;
                properties.TableStyle = lightGrid ? new W.TableStyle { Val = "LightGrid-Accent3" } : null;
                properties.TableBorders = lightGrid ? new W.TableBorders(
                    new W.TopBorder { Val = W.BorderValues.Single, Size = 8U, Color = "9BBB59" },
                    new W.LeftBorder { Val = W.BorderValues.Single, Size = 8U, Color = "9BBB59" },
                    new W.BottomBorder { Val = W.BorderValues.Single, Size = 8U, Color = "9BBB59" },
                    new W.RightBorder { Val = W.BorderValues.Single, Size = 8U, Color = "9BBB59" },
                    new W.InsideHorizontalBorder { Val = W.BorderValues.Single, Size = 8U, Color = "9BBB59" },
                    new W.InsideVerticalBorder { Val = W.BorderValues.Single, Size = 8U, Color = "9BBB59" }) : null;
            }
        }

        /// <summary>The id of a table style of the document (as in a template); sets Design to Custom.</summary>
        public string CustomTableDesignName
        {
            get { return customTableDesignName; }
            set
            {
                Design = TableDesign.Custom;
                customTableDesignName = value;
                properties.TableStyle = new W.TableStyle { Val = value };
            }
        }

        /// <summary>Sets the column order and the direction of every cell's paragraphs.</summary>
        public void SetDirection(Direction direction)
        {
            properties.BiDiVisual = direction == Direction.RightToLeft ? new W.BiDiVisual() : null;
            foreach (var r in Rows)
                foreach (var c in r.Cells)
                    foreach (var p in c.Paragraphs)
                        p.Direction = direction;
        }

        /// <summary>Gives column j the share widthsPercentage[j] (in percent) of the table's width.</summary>
        public void SetWidthsPercentage(float[] widthsPercentage)
        {
            properties.TableLayout = new W.TableLayout { Type = W.TableLayoutValues.Fixed };
            var columns = grid.Elements<W.GridColumn>().ToList();
            for (int j = 0; j < Math.Min(widthsPercentage.Length, columns.Count); j++)
            {
                columns[j].Width = ((int)(GridWidth * widthsPercentage[j] / 100)).ToString();
                foreach (var r in Rows)
                    r.Cells[j].Width = widthsPercentage[j];
            }
        }
    }
}
