/*
 * Static helpers: a shortcut to the current document's Math, the decimal separator of the current
 * UI culture, and number parsing that accepts either a comma or a dot as the decimal mark.
 */
using Exams.Data;
using System;
using System.Globalization;
using System.Threading;

namespace Exams {
    public static class Master {

        public static Exams.Data.Math Math => Document.Current.Math;

        /// <summary>
        /// Read from the calling thread's UI culture, so the result can differ between threads.
        /// </summary>
        public static String Separator {
            get {

                return Thread.CurrentThread.CurrentUICulture.NumberFormat.NumberDecimalSeparator;
            }
        }

        /// <summary>
        /// Every comma becomes a dot before the invariant parse, so "3,5" and "3.5" both give 3.5,
        /// while "1,234.5" becomes "1.234.5" and throws.
        /// </summary>
        public static Double Parse(String @string)
        {
            return Double.Parse(@string.Replace(",", "."), NumberStyles.Number, CultureInfo.InvariantCulture);
        }

        public static Boolean TryParse(String @string, out Double result)
        {
            return Double.TryParse(@string.Replace(",", "."), NumberStyles.Number, CultureInfo.InvariantCulture, out result);
        }

        /// <summary>
        /// Checks only whether the text parses; the parsed value is discarded.
        /// </summary>
        public static Boolean TryParse(String @string)
        {
            return TryParse(@string, out double result);
        }

        public static Boolean IsKeyInverted { get; set; }

        public static Boolean IsLoaded;

    }

}
