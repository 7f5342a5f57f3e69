/*
 * Holds the grade-rounding policy (mode and precision) and applies it. It also parses grade text
 * that uses either a comma or a dot as the decimal separator. Changing RoundingMode or Precision
 * raises both PropertyChanged and Modified, so owners can react to a new policy.
 */
using System;
using System.Globalization;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Exams.Data
{
    public class Math : INotifyPropertyChanged
    {
        public string DecimalSeparator { get; } = ".";

        private RoundingMode _roundingMode;
        private int _precision = 2;

        public event Action<Math> Modified;
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName]string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            Modified?.Invoke(this);
        }

        public RoundingMode RoundingMode
        {
            get { return _roundingMode; }
            set
            {
                if (value != _roundingMode)
                {
                    _roundingMode = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets the Precision to round
        /// </summary>
        public int Precision
        {
            get { return _precision; }
            set
            {
                if (value != _precision)
                {
                    _precision = value;
                    OnPropertyChanged();
                }
            }
        }

        public double AutoRound(double value, int decimals = 2)
        {
            // Uses the decimals argument rather than Precision, with halves rounded away from
            // zero: 12.5 at 0 decimals gives 13, and -12.5 gives -13.
            return System.Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }

        public double RoundUp(double value, int decimals)
        {
            // Scales, takes the ceiling and scales back. For example, 7.231 at 2 decimals becomes
            // ceiling(723.1) = 724, giving 7.24. Negative values move toward zero, so -7.239 gives
            // -7.23. The scaled value is first rounded to 9 decimals, so an exact grade such as 1.1
            // (scaled to 110.00000000000001) stays 1.1.
            double fact = System.Math.Pow(10, decimals);
            return System.Math.Ceiling(System.Math.Round(value * fact, 9)) / fact;
        }
        public double RoundDown(double value, int decimals)
        {
            // Same scaling with floor: 7.239 at 2 decimals becomes floor(723.9) = 723, giving
            // 7.23. The same rounding to 9 decimals keeps 0.29 (scaled to 28.999999999999996) at 0.29.
            double fact = System.Math.Pow(10, decimals);
            return System.Math.Floor(System.Math.Round(value * fact, 9)) / fact;
        }

        public double Round(double value)
        {
            // Dispatches on RoundingMode, always using the current Precision.
            switch (RoundingMode)
            {
                case RoundingMode.Automatic: return System.Math.Round(value, Precision, MidpointRounding.AwayFromZero);
                case RoundingMode.Down: return RoundDown(value, Precision);
                case RoundingMode.Up: return RoundUp(value, Precision);
            }
            return 0;
        }

        /// <summary>
        /// Commas become dots before parsing with the invariant culture, so "12,5" and "12.5" both
        /// give 12.5. A comma meant as a thousands separator is also turned into a dot, so "1,234"
        /// parses as 1.234. Text that cannot be parsed throws.
        /// </summary>
        public double Parse(string @string)
            => Double.Parse
            (@string.Replace(",", "."),
                NumberStyles.Number,
                CultureInfo.InvariantCulture);

        /// <summary>
        /// Applies the same comma-to-dot normalization but returns false instead of throwing, and
        /// result is 0 on failure.
        /// </summary>
        public bool TryParse(string @string, out double result)
            => Double.TryParse
            (@string.Replace(",", "."),
                NumberStyles.Number,
                CultureInfo.InvariantCulture,
                out result);

        /// <summary>
        /// Only reports whether the text parses; the parsed value is discarded.
        /// </summary>
        public bool TryParse(string @string)
        {
            double result;
            return TryParse(@string, out result);
        }
    }
}
