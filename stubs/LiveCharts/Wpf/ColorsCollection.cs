// A stand-in for the outside library LiveCharts, which no registry here serves; only the members this program calls.
using System.Collections.Generic;
using System.Windows.Media;

namespace LiveCharts.Wpf
{
    /// <summary>The colours given to a chart's series in turn.</summary>
    public class ColorsCollection : List<Color>
    {
    }
}
