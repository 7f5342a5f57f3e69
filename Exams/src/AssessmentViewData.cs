/*
 * Computes descriptive statistics and chart data for a module, session or instance result. The
 * constructor must run the steps in order: `_init` sets the ceiling and the pass mark, `_analyse`
 * computes the statistics from the non-NaN averages, and then the column and pie series are built
 * from the same averages. When there are no students or no numeric averages, the statistics stay 0
 * and `DescriptiveList` stays null, while the charts are still built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Exams.Data;
using Exams.Properties;
using LiveCharts;
using LiveCharts.Configurations;
using LiveCharts.Wpf;

namespace Exams
{
    public class AssessmentViewData
    {
        /// <summary>
        /// Only an `InstanceResult` sets this; otherwise it is 0. It lowers the pass threshold in
        /// `SexData` only, not in `_analyse`.
        /// </summary>
        public double Tolerance;

        public AssessmentViewData(IResult resultData)
        {
            if (resultData == null)
            {
                throw new ArgumentNullException(nameof(resultData));
            }

            Datamap = resultData;
            Formatter = value => value.ToString();
            ColumnChartSeriesCollection = new SeriesCollection();
            // Listed in the same order as the passed and failed series that `SexData` adds.
            PieChartColors = new ColorsCollection { System.Windows.Media.Colors.SeaGreen, System.Windows.Media.Colors.IndianRed };
            _init();
            _initSeries();
        }

        public IResult Datamap { get; }

        private void _init()
        {
            // For any other `IResult` kind, `Ceiling` stays 0, so the pass mark is 0 and every
            // non-negative average passes.
            switch (Datamap)
            {
                case ModuleResult moduleResult:
                    Ceiling = moduleResult.Module.Ceiling;
                    break;
                case SessionResult sessionResult:
                    Ceiling = sessionResult.Session.Ceiling;
                    break;
                case InstanceResult instanceResult:
                    Ceiling = instanceResult.Instance.Ceiling;
                    Tolerance = instanceResult.Instance.Tolerance;
                    break;
            }

            // The pass mark is half the ceiling; a ceiling of 20 gives 10.
            ItemPassAverage = Ceiling / 2;
        }

        private void _initSeries()
        {
            _analyse();
            _initColumnSeries();
            _initPieSeries();
        }

        private void _analyse()
        {
            if (!Datamap.Students.Any())
            {
                return;
            }

            // NaN averages are dropped before any statistic is taken.
            var values = Datamap.Averages.Select(x => x.Value).Where(x => !double.IsNaN(x))
                .ToArray();
            if (values.Length == 0) return;

            // Only the average is rounded here, through the current document's math settings. The
            // deviation is rounded inside `Statistics`, and highest, lowest and median are kept as
            // they are.
            Average = Document.Current.Instance.Math.Round(values.Average());
            Highest = values.Max();
            Lowest = values.Min();
            Median = Statistics.GetMedian(values);
            Deviation = Statistics.StandardDeviation(values);
            // With a ceiling of 20 and values 9.5, 10 and 14, `Passed` is 2 and `Failed` is 1.
            Passed = values.Count(x => x >= ItemPassAverage);
            Failed = values.Length - Passed;
            _setList();
        }

        /// <summary>
        /// Builds the labelled rows in a fixed order: average, highest, lowest, passed, failed,
        /// median, deviation. The counts are cast to double to fit the tuple type.
        /// </summary>
        private void _setList()
        {
            var values = new List<Tuple<string, double, AssessmentValueType>>();
            var avg = Tuple.Create(Exams.Properties.Resources.Average, Average,
                AssessmentValueType.Average);

            values.Add(avg);
            var highest = Tuple.Create(Exams.Properties.Resources.Label_HighestAverage, Highest,
                AssessmentValueType.Highest);

            values.Add(highest);
            var lowest = Tuple.Create(Exams.Properties.Resources.Label_LowestAverage, Lowest,
                AssessmentValueType.Lowest);

            values.Add(lowest);
            var passed = Tuple.Create(Exams.Properties.Resources.Succes, (double)Passed,
                AssessmentValueType.Passed);

            values.Add(passed);
            var failed = Tuple.Create(Exams.Properties.Resources.Unsucces, (double)Failed,
                AssessmentValueType.Failed);

            values.Add(failed);
            var median = Tuple.Create(Exams.Properties.Resources.Label_MedianAverage, Median,
                AssessmentValueType.Median);

            values.Add(median);
            var deviation = Tuple.Create(Exams.Properties.Resources.Label_Deviation, Deviation,
                AssessmentValueType.Deviation);

            values.Add(deviation);

            DescriptiveList = values;
        }

        public IEnumerable<Tuple<string, double, AssessmentValueType>> DescriptiveList { get; private set; }

        /// <summary>
        /// Builds a histogram of averages by their truncated integer part. For example, 12.1, 12.75
        /// and 15 give {12: 2, 15: 1}, labels "12" and "15", and values 2 and 1. Keys are inserted
        /// in ascending order because the averages are sorted first, which keeps the labels aligned
        /// with the key-sorted values.
        /// </summary>
        private void _initColumnSeries()
        {
            var data = new Dictionary<int, double>();
            foreach (var pair in Datamap.Averages.Where(x => !double.IsNaN(x.Value)).OrderBy(x => x.Value).ToArray())
            {
                // The cast truncates toward zero, so 12.99 falls in bucket 12.
                var value = (int)pair.Value;
                if (data.ContainsKey(value))
                {
                    data[value]++;
                    continue;
                }

                data.Add(value, 1);
            }

            var values = new ColumnSeries
            {
                Values = new ChartValues<double>(data.OrderBy(x => x.Key).Select(y => y.Value))
            };

            ColumnChartSeriesCollection.Add(values);
            ColumnChartLabels = data.Keys.Select(x => x.ToString()).ToArray();
        }

        /// <summary>
        /// Pass and fail data for all students, for males only and for females only; `SexData`
        /// drops NaN itself.
        /// </summary>
        private void _initPieSeries()
        {
            AllSexData = new SexData(Datamap.Averages.Values.ToArray(), Ceiling, Tolerance);
            MenData = new SexData(Datamap.Averages.Where(x => x.Key.Sex == Sex.Male).Select(y => y.Value)
                .ToArray(), Ceiling, Tolerance);

            WomenData = new SexData(Datamap.Averages.Where(x => x.Key.Sex == Sex.Female).Select(y => y.Value)
                .ToArray(), Ceiling, Tolerance);
        }

        private double ItemPassAverage { get; set; }
        private double Ceiling { get; set; }
        public double Average { get; set; }
        public double Highest { get; set; }
        public double Lowest { get; set; }
        public double Median { get; set; }
        public double Deviation { get; set; }
        public int Passed { get; set; }
        public int Failed { get; set; }
        public SeriesCollection ColumnChartSeriesCollection { get; set; }
        public ColorsCollection PieChartColors { get; }
        public Func<double, string> Formatter { get; }
        public string[] ColumnChartLabels { get; set; }
        public SexData MenData { get; set; }
        public SexData WomenData { get; set; }
        public SexData AllSexData { get; set; }

        /// <summary>
        /// Tags each `DescriptiveList` row so a view can tell the rows apart without relying on the
        /// label text.
        /// </summary>
        public enum AssessmentValueType
        {
            Highest,
            Lowest,
            Average,
            Median,
            Deviation,
            Passed,
            Failed
        }

        /// <summary>
        /// The pass threshold is ceiling / 2 − tolerance; ceiling 20 and tolerance 0.5 give 9.5.
        /// Percentages are fractions between 0 and 1, and with no values both are NaN from 0 / 0.
        /// The passed series is added before the failed one.
        /// </summary>
        public class SexData
        {
            public SexData(double[] averages, double ceiling, double tolerance)
            {
                averages = averages.Where(x => !double.IsNaN(x)).ToArray();
                Passed = averages.Count(x => x >= ceiling / 2 - tolerance);
                Failed = averages.Length - Passed;
                PassedPercentage = (double)Passed / averages.Length;
                FailedPercentage = (double)Failed / averages.Length;
                _seriesCollection = new SeriesCollection();
                _seriesCollection.Add(new PieSeries { Values = new ChartValues<int> { Passed }, DataLabels = true });
                _seriesCollection.Add(new PieSeries { Values = new ChartValues<int> { Failed }, DataLabels = true });
            }

            public SeriesCollection SeriesCollection => _seriesCollection;
            public double PassedPercentage { get; set; }
            public double FailedPercentage { get; set; }

            private SeriesCollection _seriesCollection;
            public int Passed { get; set; }
            public int Failed { get; set; }
        }
    }
}
