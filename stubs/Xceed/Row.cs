// A stand-in for the outside library Xceed DocX, which no registry here serves; only the members this program calls.
using System.Collections.Generic;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Xceed.Document.NET
{
    /// <summary>A table row.</summary>
    public class Row
    {
        internal readonly W.TableRow Element = new W.TableRow();

        internal Row(int columnCount)
        {
            for (int j = 0; j < columnCount; j++)
            {
                Cells.Add(new Cell());
                Element.Append(Cells[j].Element);
            }
        }

        public List<Cell> Cells { get; } = new List<Cell>();
    }
}
