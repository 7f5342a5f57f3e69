/*
 * Saves a two-column table whose second row lacks its score cell as a Word file and checks that a
 * non-empty file was written.
 */
using System.IO;
using Xunit;

namespace Exams.Tests.Sheets
{
    /// <summary>
    /// A sheet written to Word as a table.
    /// </summary>
    public class WordTableTests
    {
        [Fact]
        public void ARowShorterThanTheHeaders_IsWrittenWithEmptyCells()
        {
            var table = new TextTable { Headers = { "Student", "Score" } };
            table.Rows.Add(new[] { "A", "12" });
            // This row has one cell for two headers.
            table.Rows.Add(new[] { "B" });
            string path = Path.GetTempFileName() + ".docx";

            new WordTable(path, "Maths", table).Save();

            // Only checks that the file has content; cell contents are not read back.
            Assert.True(new FileInfo(path).Length > 0);
        }
    }
}
