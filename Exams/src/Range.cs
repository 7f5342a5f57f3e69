using System;
using System.Globalization;

namespace Exams
{
    /// <summary>
    /// A range of two integers, such as a school year written "2024/2025"
    /// </summary>
    public struct Range
    {
        public Range(int min, int max)
        {
            Min = min;
            Max = max;
        }

        public int Min { get; }

        public int Max { get; }

        /// <summary>
        /// Reads a range written "min/max"; throws a FormatException when the text is not one
        /// </summary>
        public static Range Parse(string s)
        {
            if (!TryParse(s, out var range))
                throw new FormatException($"<<{s}>> is not a range");
            return range;
        }

        public static bool TryParse(string s, out Range range)
        {
            range = default(Range);
            var parts = (s ?? string.Empty).Split('/');
            if (parts.Length != 2
                || !int.TryParse(parts[0].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var min)
                || !int.TryParse(parts[1].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var max))
                return false;
            range = new Range(min, max);
            return true;
        }
    }
}
