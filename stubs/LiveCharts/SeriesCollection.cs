// A stand-in for the outside library LiveCharts, which no registry here serves; only the members this program calls.
using System.Collections.ObjectModel;
using LiveCharts.Wpf;

namespace LiveCharts
{
    /// <summary>The series a chart shows.</summary>
    public class SeriesCollection : ObservableCollection<Series>
    {
    }
}
