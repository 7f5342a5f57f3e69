// A stand-in for the LiveCharts chart controls, which no registry here serves: a plain renderer of the
// program's own data with WPF shapes, with only what the views use.
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LiveCharts.Wpf
{
    /// <summary>A chart drawing its series on a canvas; it redraws when Series or its size changes.</summary>
    public abstract class Chart : Canvas
    {
        public static readonly DependencyProperty SeriesProperty = DependencyProperty.Register(nameof(Series),
            typeof(SeriesCollection), typeof(Chart), new PropertyMetadata(null, _seriesChanged));

        public static readonly DependencyProperty SeriesColorsProperty = DependencyProperty.Register(nameof(SeriesColors),
            typeof(ColorsCollection), typeof(Chart), new PropertyMetadata(null, (d, e) => ((Chart)d).Redraw()));

        /// <summary>The colours given to the series in turn while SeriesColors is not set.</summary>
        private static readonly Brush[] Palette =
            { Brushes.SteelBlue, Brushes.IndianRed, Brushes.Goldenrod, Brushes.SeaGreen, Brushes.MediumPurple };

        protected Chart()
        {
            ClipToBounds = true;
            SizeChanged += (s, e) => Redraw();
        }

        public SeriesCollection Series
        {
            get { return (SeriesCollection)GetValue(SeriesProperty); }
            set { SetValue(SeriesProperty, value); }
        }

        /// <summary>The colours given to the series in turn; the chart's own when empty.</summary>
        public ColorsCollection SeriesColors
        {
            get { return (ColorsCollection)GetValue(SeriesColorsProperty); }
            set { SetValue(SeriesColorsProperty, value); }
        }

        /// <summary>The fill of the series at the given index.</summary>
        protected Brush FillOf(int index)
        {
            return SeriesColors == null || SeriesColors.Count == 0 ? Palette[index % Palette.Length]
                : new SolidColorBrush(SeriesColors[index % SeriesColors.Count]);
        }

        private static void _seriesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var chart = (Chart)d;
            if (e.OldValue is SeriesCollection old)
                old.CollectionChanged -= chart._collectionChanged;
            if (e.NewValue is SeriesCollection series)
                series.CollectionChanged += chart._collectionChanged;
            chart.Redraw();
        }

        private void _collectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Redraw();
        }

        /// <summary>The values of a series as numbers; none when it has no values.</summary>
        protected static double[] ValuesOf(Series series)
        {
            return series.Values == null ? new double[0] : series.Values.Cast<object>().Select(Convert.ToDouble).ToArray();
        }

        /// <summary>A text placed with its centre at (x, y).</summary>
        protected void AddLabel(string text, double x, double y)
        {
            var label = new TextBlock { Text = text };
            label.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            SetLeft(label, x - label.DesiredSize.Width / 2);
            SetTop(label, y - label.DesiredSize.Height / 2);
            Children.Add(label);
        }

        private void Redraw()
        {
            Children.Clear();
            if (Series != null && ActualWidth > 0 && ActualHeight > 0)
                Draw(Series.ToArray());
        }

        /// <summary>Adds the shapes of the series to the canvas, which is empty and has a size.</summary>
        protected abstract void Draw(Series[] series);
    }
}
