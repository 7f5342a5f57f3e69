/*
 * Holds headers and rows of cell text; Width is the greater of the header count and the longest
 * row length, or 0 when both are empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Exams
{
    public class TextTable
    {
        public int Width
        {
            get { return Math.Max(Headers.Count, Rows.Any() ? Rows.Max(x => x.Count()) : 0); }
        }

        public List<string> Headers { get; set; } = new List<string>();
        public List<IEnumerable<string>> Rows { get; set; } = new List<IEnumerable<string>>();
    }
}
