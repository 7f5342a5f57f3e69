// A stand-in for the outside library LiveCharts, which no registry here serves; only the members this program calls.
namespace LiveCharts.Wpf
{
    /// <summary>Values shown as a slice of a pie.</summary>
    public class PieSeries : Series
    {
        /// <summary>Whether the slice shows its value.</summary>
        public bool DataLabels { get; set; }
    }
}
