// A stand-in for the outside library LiveCharts, which no registry here serves; only the members this program calls.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LiveCharts
{
    /// <summary>The values of a series, one a point.</summary>
    public class ChartValues<T> : ObservableCollection<T>, IChartValues
    {
        public ChartValues()
        {
        }

        public ChartValues(IEnumerable<T> collection) : base(collection)
        {
        }
    }
}
