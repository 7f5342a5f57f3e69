/*
 * Builds a Word document holding a centered bold title and one or more TextTables, then saves it.
 * Save runs _init, which creates the document, sets orientation and direction, and adds the title
 * and each table; only then is the file written. Each Save rebuilds the document from scratch. The
 * multi-table constructor sets page orientation and takes right-to-left direction from the app
 * language; the single-table one leaves both false unless the properties are set.
 */
using Xceed.Document.NET;
using Xceed.Words.NET;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace Exams
{
    public class WordTable
    {
        DocX Doc = null;
        List<TextTable> SplitTables = null;

        public WordTable(string location, string title, TextTable table)
        {
            Location = location;
            Title = title;
            TT = table;
        }

        public WordTable(string location, string title, IEnumerable<TextTable> table, bool isLandscape)
        {
            Location = location;
            Title = title;
            SplitTables = table.ToList();
            IsLandscape = isLandscape;
            IsRTL = Helper.IsRTLLanguage(Application.Running.Language);
        }

        public bool IsLandscape { get; set; }
        public string Location { get; } = null;
        public int ColumnsPerPage { get; } = 0;

        int Max { get; set; }


        TextTable TT { get; }


        public bool IsRTL { get; set; }
        void _init()
        {
            Doc = DocX.Create(Location);
            if (IsLandscape)
                Doc.PageLayout.Orientation = Orientation.Landscape;
            if (IsRTL)
                Doc.SetDirection(Direction.RightToLeft);
            _addTitle();
            if (SplitTables != null)
            {
                var index = 0;
                foreach (var t in SplitTables)
                {
                    // A section page break goes between tables, not before the first.
                    if (index != 0)
                        Doc.InsertSectionPageBreak();
                    _addTable(t);
                    index++;
                }
            }
            else
                _addTable(TT);

        }


        private void _addTitle()
        {
            var p = Doc.InsertParagraph(Title);
            p.Alignment = Alignment.center;
            p.FontSize(15);
            p.Bold(true);

            if (IsRTL)
                p.Direction = Direction.RightToLeft;
        }



        private void _addTable(TextTable tt)
        {
            // Same rule as TextTable.Width. Example: 3 headers and rows of 2 and 4 cells give Max
            // 4, so the table is 3 rows by 4 columns including the header row.
            Max = Math.Max(tt.Headers.Count(), tt.Rows.Any() ? tt.Rows.Max(x => x.Count()) : 0);

            // Puts a blank paragraph between the preceding content and the table.
            Doc.InsertParagraph().AppendLine();
            Table table = Doc.AddTable(tt.Rows.Count() + 1, Max);
            table.Design = TableDesign.LightGridAccent3;

            _addHeader(table, tt);
            for (int i = 0; i < tt.Rows.Count(); i++)
                _addRow(table, tt.Rows[i], i + 1);

            if (IsRTL)
                table.SetDirection(Direction.RightToLeft);

            _applyStyle(table);

            Doc.InsertTable(table);
        }

        private void _addHeader(Table table, TextTable tt)
        {
            // Header cells past the header count stay empty and unshaded; the others get a fixed
            // grey fill.
            for (int i = 0; i < Max; i++)
                if (i < tt.Headers.Count)
                {
                    table.Rows[0].Cells[i].Paragraphs[0].Append(tt.Headers.ElementAt(i));
                    table.Rows[0].Cells[i].FillColor = System.Drawing.Color.FromArgb(255, 221, 221, 221);
                }
        }


        private void _applyStyle(Table table)
        {
            // Sets all four margins of every cell to 2.
            foreach (var r in table.Rows)
                foreach (var c in r.Cells)
                    c.MarginLeft = c.MarginRight = c.MarginTop = c.MarginBottom = 2;
        }

        private void _addRow(Table table, IEnumerable<string> data, int index)
        {
            // Row i of the TextTable goes to table row i + 1 because row 0 is the header; cells
            // beyond a short row stay empty.
            for (int i = 0; i < data.Count(); i++)
                table.Rows[index].Cells[i].Paragraphs[0].Append(data.ElementAt(i));
        }
        string Title { get; set; }
        public void Save()
        {
            _init();
            Doc.SaveAs(Location);
        }


    }
}
