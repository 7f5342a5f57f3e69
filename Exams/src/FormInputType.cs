using System;
using System.Linq;

namespace Exams
{
    /// <summary>
    /// Represents the different kinds of input types recognied by the input form
    /// </summary>
    public enum FormInputType
    {
        /// <summary>
        /// Identifies an input that accepts a string a text value
        /// </summary>
        Text = 0,

        /// <summary>
        /// Indentifies an input that accepts a string as internal value but handle the value as strict integers
        /// and return it as so when an attempt to read the value is made
        /// </summary>
        Int = 1,

        /// <summary>
        /// Identifies an input that accepts a string as value but handle the value as a double and return it like
        /// so when attempting to read the value
        /// </summary>
        Double = 2,

        /// <summary>
        /// Identifies an input that accepts a string as value but checks that the value represents an email address
        /// </summary>
        Email = 3,

        /// <summary>
        /// Identifies an input that accepts a string as value but checks that the value represents a phone number
        /// </summary>
        PhoneId = 4,

        /// <summary>
        /// Identifies an input that accepts a boolean value. The only valid internal types are true and false.
        /// The value of the input when it is reading the input is a string since the form converts the boolean
        /// value to its string equivalent
        /// </summary>
        Bit = 5,

        /// <summary>
        /// Identifies an input that accepts a string as value but with checks if the value in the input against a default
        /// list of available or non-available values
        /// </summary>
        Enumerable = 6,

        /// <summary>
        /// Identifies an input that accepts a password
        /// </summary>
        Password = 7,

        /// <summary>
        /// Identifies an input that accepts a string as value but verifies that the value matches the value of the first 
        /// input following it
        /// </summary>
        PasswordVerification = 8,

        /// <summary>
        /// Identifies an input that accepts a range of values
        /// </summary>
        Range = 9,

        /// <summary>
        /// Identifies an input that accepts a date
        /// </summary>
        Date = 10
    }
}
