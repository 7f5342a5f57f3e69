using Xunit;

namespace Exams.Tests.Sheets
{
    /// <summary>
    /// A school year as the class and the new-document forms write it.
    /// </summary>
    public class RangeTests
    {
        [Theory]
        [InlineData("2024/2025", true, 2024, 2025)]
        [InlineData(" 2024 / 2025 ", true, 2024, 2025)]
        [InlineData("2024", false, 0, 0)]
        [InlineData("2024/2025/2026", false, 0, 0)]
        [InlineData("2024/next", false, 0, 0)]
        public void ASchoolYearIsTwoYearsAroundASlash(string text, bool valid, int min, int max)
        {
            Assert.Equal(valid, Range.TryParse(text, out var range));
            Assert.Equal((min, max), (range.Min, range.Max));
        }
    }
}
