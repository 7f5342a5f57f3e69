// A stand-in for the LiveCharts chart controls, which no registry here serves: a plain renderer of the
// program's own data with WPF shapes, with only what the views use.
using System.Linq;
using System.Windows.Shapes;

namespace LiveCharts.Wpf
{
    /// <summary>
    /// Draws each ColumnSeries' values as bars with their value above, one slot of equal width a point
    /// across the whole width, so labels laid out in as many equal columns stand under their bars.
    /// </summary>
    public class CartesianChart : Chart
    {
        protected override void Draw(Series[] series)
        {
            var columns = series.OfType<ColumnSeries>().Select(ValuesOf).ToArray();
            var count = columns.Select(x => x.Length).DefaultIfEmpty(0).Max();
            var max = columns.SelectMany(x => x).DefaultIfEmpty(0).Max();
            if (count == 0 || max <= 0)
                return;

            var slot = ActualWidth / count;
            var width = slot * 0.8 / columns.Length;
            var top = 16d;
            for (var s = 0; s < columns.Length; s++)
            {
                for (var i = 0; i < columns[s].Length; i++)
                {
                    var height = columns[s][i] / max * (ActualHeight - top);
                    var left = i * slot + slot * 0.1 + s * width;
                    var bar = new Rectangle { Width = width, Height = height, Fill = FillOf(s) };
                    SetLeft(bar, left);
                    SetTop(bar, ActualHeight - height);
                    Children.Add(bar);
                    AddLabel(columns[s][i].ToString(), left + width / 2, ActualHeight - height - top / 2);
                }
            }
        }
    }
}
