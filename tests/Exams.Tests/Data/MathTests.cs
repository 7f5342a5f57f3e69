/*
 * Checks Exams.Data.Math: Round follows RoundingMode and Precision, rounding down or up leaves a
 * value already at that precision unchanged, and Parse and TryParse accept a comma or a dot as
 * decimal separator.
 */
using Exams.Data;
using Xunit;

namespace Exams.Tests.Data
{
    public class MathTests
    {
        [Theory]
        [InlineData(RoundingMode.Automatic, 1, 12.3)]
        [InlineData(RoundingMode.Down, 2, 12.34)]
        [InlineData(RoundingMode.Up, 0, 13d)]
        public void Round_FollowsModeAndPrecision(RoundingMode mode, int precision, double expected)
        {
            var math = new Math { RoundingMode = mode, Precision = precision };
            Assert.Equal(expected, math.Round(12.3456));
        }

        /// <summary>
        /// These values have no exact binary form (0.29 * 100 is just under 29, 1.1 * 100 just over
        /// 110), so a plain scale-and-floor or scale-and-ceiling would give 0.28, 1.14 or 1.11; the
        /// test expects each kept.
        /// </summary>
        [Theory]
        [InlineData(RoundingMode.Down, 0.29)]
        [InlineData(RoundingMode.Down, 1.15)]
        [InlineData(RoundingMode.Up, 1.1)]
        public void AnExactGrade_KeepsItsValue_WhenRoundedDownOrUp(RoundingMode mode, double grade)
        {
            var math = new Math { RoundingMode = mode, Precision = 2 };
            Assert.Equal(grade, math.Round(grade));
        }

        [Theory]
        [InlineData("12,5")]
        [InlineData("12.5")]
        public void GradeText_ParsesWithCommaOrDot(string text)
        {
            var math = new Math();
            Assert.Equal(12.5, math.Parse(text));
            Assert.True(math.TryParse(text, out double value) && value == 12.5);
            Assert.False(math.TryParse("abc"));
        }
    }
}
