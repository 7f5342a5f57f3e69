// A stand-in for the LiveCharts chart controls, which no registry here serves: a plain renderer of the
// program's own data with WPF shapes, with only what the views use.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace LiveCharts.Wpf
{
    /// <summary>
    /// Draws each PieSeries as a slice as large as the sum of its values, clockwise from the top, with
    /// that sum in the slice when the series has DataLabels. Nothing is drawn while the sum of all is 0.
    /// </summary>
    public class PieChart : Chart
    {
        protected override void Draw(Series[] series)
        {
            var slices = series.OfType<PieSeries>().Select(x => new { x.DataLabels, Value = ValuesOf(x).Sum() }).ToArray();
            var total = slices.Sum(x => x.Value);
            if (total <= 0)
                return;

            var radius = Math.Min(ActualWidth, ActualHeight) / 2;
            var centre = new Point(ActualWidth / 2, ActualHeight / 2);
            var start = 0d;
            for (var i = 0; i < slices.Length; i++)
            {
                var sweep = slices[i].Value / total * 2 * Math.PI;
                if (sweep <= 0)
                    continue;

                var fill = FillOf(i);
                if (sweep >= 2 * Math.PI - 1e-9)
                {
                    var circle = new Ellipse { Width = radius * 2, Height = radius * 2, Fill = fill };
                    SetLeft(circle, centre.X - radius);
                    SetTop(circle, centre.Y - radius);
                    Children.Add(circle);
                }
                else
                {
                    var figure = new PathFigure { StartPoint = centre, IsClosed = true };
                    figure.Segments.Add(new LineSegment(At(centre, radius, start), true));
                    figure.Segments.Add(new ArcSegment(At(centre, radius, start + sweep), new Size(radius, radius), 0,
                        sweep > Math.PI, SweepDirection.Clockwise, true));
                    Children.Add(new Path { Fill = fill, Data = new PathGeometry(new[] { figure }) });
                }

                if (slices[i].DataLabels)
                {
                    var middle = At(centre, radius * 0.6, start + sweep / 2);
                    AddLabel(slices[i].Value.ToString(), middle.X, middle.Y);
                }

                start += sweep;
            }
        }

        /// <summary>The point at the given distance from the centre, the angle running clockwise from the top.</summary>
        private static Point At(Point centre, double distance, double angle)
        {
            return new Point(centre.X + distance * Math.Sin(angle), centre.Y - distance * Math.Cos(angle));
        }
    }
}
