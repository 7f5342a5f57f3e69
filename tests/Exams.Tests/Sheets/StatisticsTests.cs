/*
 * Ensures a current document with a Math object exists, then checks the standard deviation of a
 * known set of values.
 */
using System.Reflection;
using System.Runtime.Serialization;
using Xunit;

namespace Exams.Tests.Sheets
{
    /// <summary>
    /// The deviation shown with a class's averages.
    /// </summary>
    public class StatisticsTests
    {
        [Fact]
        public void StandardDeviation_IsTheRootOfTheMeanSquaredDeviation()
        {
            // Builds the document only when no current one already has Math, so an existing one is
            // kept.
            if (Document.Current?.Math == null)
            {
                var document = (Document)FormatterServices.GetUninitializedObject(typeof(Document));
                typeof(Document).GetProperty("Math", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, new Exams.Data.Math());
                Document.Current = document;
            }

            // The mean is 5, the squared deviations sum to 32, and 32 divided by 8 values is 4,
            // whose root is 2.
            Assert.Equal(2, Statistics.StandardDeviation(new double[] { 2, 4, 4, 4, 5, 5, 7, 9 }));
        }
    }
}
