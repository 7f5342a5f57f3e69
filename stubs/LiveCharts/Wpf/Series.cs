// A stand-in for the outside library LiveCharts, which no registry here serves; only the members this program calls.
namespace LiveCharts.Wpf
{
    /// <summary>A series of values.</summary>
    public abstract class Series
    {
        public IChartValues Values { get; set; }
    }
}
