// A stand-in for the outside library LiveCharts, which no registry here serves; only the members this program calls.
namespace LiveCharts.Wpf
{
    /// <summary>Values shown as columns.</summary>
    public class ColumnSeries : Series
    {
    }
}
