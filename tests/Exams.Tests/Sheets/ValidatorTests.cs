/*
 * Runs Helpers.Validator's checks for names, places of birth and phone numbers over tables of
 * accepted and rejected inputs.
 */
using Exams.Helpers;
using Xunit;

namespace Exams.Tests.Sheets
{
    /// <summary>
    /// The field checks the student form (StudentEditionModel) runs through Helpers.Validator.
    /// </summary>
    public class ValidatorTests
    {
        /// <summary>
        /// Accented letters, hyphens, apostrophes, dots and spaces pass; digits or separators alone
        /// fail; blank or null text passes only when allowEmpty is true.
        /// </summary>
        [Theory]
        [InlineData("Élodie", false, true)]
        [InlineData("Anne-Marie O'Neil", false, true)]
        [InlineData("J. R. R.", false, true)]
        [InlineData("R2D2", false, false)]
        [InlineData("--", false, false)]
        [InlineData("  ", false, false)]
        [InlineData("  ", true, true)]
        [InlineData(null, true, true)]
        public void A_name_is_letters_with_separators_and_blank_only_where_allowed(string name, bool allowEmpty, bool expected)
        {
            Assert.Equal(expected, Validator.ValidateName(name, allowEmpty));
        }

        /// <summary>
        /// Empty text and hyphenated names pass, while digits, commas or an exclamation mark fail.
        /// </summary>
        [Theory]
        [InlineData("", true)]
        [InlineData("Bobo-Dioulasso", true)]
        [InlineData("12, 34", false)]
        [InlineData("Paris!", false)]
        public void A_place_of_birth_may_be_empty_and_holds_letters(string place, bool expected)
        {
            Assert.Equal(expected, Validator.validatePlaceOfBirth(place));
        }

        /// <summary>
        /// Digits may be grouped by parentheses, dots and spaces; a lone plus, empty text, words or
        /// a plus between digits fail.
        /// </summary>
        [Theory]
        [InlineData("(01) 23.45", true)]
        [InlineData("+", false)]
        [InlineData("", false)]
        [InlineData("call me", false)]
        [InlineData("12+34", false)]
        public void A_phone_is_digits_with_an_optional_leading_plus(string phone, bool expected)
        {
            Assert.Equal(expected, Validator.ValidatePhone(phone));
        }
    }
}
