/*
 * Builds a Word document from a GridTextTable using the embedded template. The title fills the
 * {title} placeholder. Then a table with one header row plus one row per data row is created,
 * styled, filled and inserted. Both Save overloads run this build first.
 */
using System;
using System.Linq;
using System.Reflection;
using Xceed.Document.NET;
using Xceed.Words.NET;

namespace Exams
{
    public class GridWordTable : WordTemplateBase
    {
        protected GridTextTable Table;

        public GridWordTable(GridTextTable table) : base(Assembly.GetExecutingAssembly().GetManifestResourceStream("Exams.Assets.WordDocumentTemplate.docx"))
        {
            Table = table;
            // The check is case-insensitive, so "ar" or "AR-sa" gives right-to-left. A null
            // language stays left-to-right. The language is read once, at construction.
            IsRTL = Exams.Document.Current.Language != null && Exams.Document.Current.Language.ToLower().StartsWith("ar");
        }

        protected static void ApplyMargins(Table table, double margin)
        {
            foreach (var r in table.Rows)
                foreach (var c in r.Cells)
                    c.MarginRight = c.MarginTop = c.MarginLeft = c.MarginBottom = margin;
        }

        bool IsRTL { get; set; }
        void _init()
        {
            if (IsRTL)
                Document.SetDirection(Direction.RightToLeft);
            Document.ReplaceText("{title}", Table.Title ?? string.Empty);

            // Adds one row for the headers. For example, 3 data rows and 4 headers give a 4 by 4
            // table. Headers must not be null.
            var table = Document.AddTable(Table.Data.Count + 1, Table.Headers.Length);
            if (IsRTL)
                table.SetDirection(Direction.RightToLeft);
            table.CustomTableDesignName = "GridTable1Light-Accent3";
            ApplyMargins(table, 4);
            // Without ratios, the column widths are left as they are.
            if (Table.ColumnsRatio != null)
                table.SetWidthsPercentage(Table.ColumnsRatio);

            _fill(table);
            Document.InsertTable(table);

        }

        private void _fill(Table table)
        {
            for (int i = 0; i < Table.Headers.Length; i++)
                _set(Table.Headers[i], table, 0, i, true);
            for (int j = 0; j < Table.Data.Count; j++)
                for (int i = 0; i < Table.Headers.Length; i++)
                    _set(Table.Data[j][i], table, j + 1, i);
        }

        private void _set(string text, Table table, int row, int col, bool isHeader = false)
        {
            // The text is appended to the cell's first paragraph. Only header cells are bold.
            var p = table.Rows[row].Cells[col].Paragraphs[0].Append(text);
            p.Bold(isHeader);
        }



        public override string Save()
        {
            // _init runs on every Save, so call Save once per instance.
            _init();
            Document.Save();
            return OutputLocation;
        }

        public override string Save(string fileName)
        {
            _init();
            // Only the save is guarded. On failure the message is shown and null is returned,
            // which Helper.Export takes to mean nothing to open.
            try
            {
                Document.SaveAs(fileName);
                return fileName;
            }
            catch (Exception ex)
            {
                Forms.Show(ex.Message);
                return null;
            }
        }
    }
}
