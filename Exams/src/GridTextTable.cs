/*
 * Holds table text for export. Each Data row needs one cell per header, in header order.
 */
using System.Collections.Generic;

namespace Exams
{
    public class GridTextTable {
        public List<string[]> Data { get; set; } = new List<string[]>();
        public string Title { get; set; }
        public string[] Headers { get; set; }
        public float[] ColumnsRatio { get; set; }
    }
}
