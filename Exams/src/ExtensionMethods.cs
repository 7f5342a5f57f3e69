/*
 * Culture-independent number formatting: Inv formats with the invariant culture, and
 * ToDecimalCommaString does the same and then swaps the decimal point for a comma, so 3.5 becomes
 * "3,5" while 4 stays "4".
 */
using System.Globalization;

namespace Exams {
    internal static class ExtensionMethods {
        public static string ToDecimalCommaString(this double value) {
            string result = value.ToString(CultureInfo.InvariantCulture);
            if (result.Contains(".")) {
                return result.Replace(".", ",");
            }
            return result;
        }


        public static string Inv(this double value) {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public static string Inv(this int value) {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
