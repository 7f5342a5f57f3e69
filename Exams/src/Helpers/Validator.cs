/*
 * Checks the fields of the student form. A name is made of letters, with spaces, hyphens,
 * apostrophes and dots between them; a place of birth may also hold digits, commas and brackets; a
 * phone number is digits with an optional leading "+", spaces, dots, hyphens and brackets. An empty
 * optional field passes; whether a field is required is the form's decision.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Exams.Helpers
{
    public static class Validator
    {
        /// <summary>
        /// An empty or blank name passes only when allowEmpty is true. E.g. "Anne-Marie O'Neil" passes,
        /// "R2D2" does not.
        /// </summary>
        public static bool ValidateName(string name, bool allowEmpty)
        {
            if (string.IsNullOrWhiteSpace(name))
                return allowEmpty;
            return name.Any(char.IsLetter) && name.All(c => char.IsLetter(c) || c == ' ' || "-'’.".IndexOf(c) >= 0
                || char.GetUnicodeCategory(c) == UnicodeCategory.NonSpacingMark);
        }

        public static bool ValidateFirstName(string name) => ValidateName(name, true);

        public static bool ValidateLastName(string name) => ValidateName(name, true);

        public static bool validateFullName(string name) => ValidateName(name, true);

        public static bool validatePlaceOfBirth(string place)
        {
            if (string.IsNullOrWhiteSpace(place))
                return true;
            return place.Any(char.IsLetter) && place.All(c => char.IsLetterOrDigit(c) || c == ' ' || "-'’.,()".IndexOf(c) >= 0
                || char.GetUnicodeCategory(c) == UnicodeCategory.NonSpacingMark);
        }

        /// <summary>
        /// E.g. "+226 70 12-34-56" and "(01) 23.45" pass; "", "call me" and "+" do not.
        /// </summary>
        public static bool ValidatePhone(string phone)
        {
            return phone != null && Regex.IsMatch(phone.Trim(), @"^\+?[0-9 ().-]*[0-9][0-9 ().-]*$");
        }
    }
}
