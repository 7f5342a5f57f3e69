// A stand-in for the outside library LiveCharts, which no registry here serves; only the members this program calls.
using System.Collections;

namespace LiveCharts
{
    /// <summary>The values of a series.</summary>
    public interface IChartValues : IList
    {
    }
}
