/*
 * Describes one field of an input form: its kind, default value and bounds, and it checks and
 * converts the raw string the user typed. Each constructor picks a kind and sets only the bounds
 * that kind uses, so the other bounds keep their wide defaults. Check dispatches on Type to a
 * per-kind validator. GetValue turns the same string into a typed value, and for Int, Double and
 * Date it parses strictly, so it should follow a passing Check.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace Exams.Views
{
    public class InputFormItem
    {
        private int _minLen;
        /// <summary>
        /// The upper length bound defaults to the largest int, so only the (min, max) constructors
        /// limit length; everywhere else _minLen stays 0.
        /// </summary>
        private int _maxLen = Int32.MaxValue;
        private int _minInt = Int32.MinValue;
        private int _maxInt = Int32.MaxValue;
        private double _minDouble = double.MinValue;
        private double _maxDouble = double.MaxValue;
        /// <summary>
        /// A null date bound means no limit on that side in checkDate.
        /// </summary>
        private DateTime? MaxDate;
        private DateTime? MinDate;
        public Predicate<object> Predicate;

        public InputFormItem() { }

        /// <summary>
        /// The length bounds are inclusive and are applied after trimming: with min 2 and max 5, "
        /// ab " trims to "ab", which has length 2 and passes.
        /// </summary>
        public InputFormItem(int min, int max, string def)
        {
            Type = FormInputType.Text;
            Default = def;
            _minLen = min;
            _maxLen = max;
        }

        /// <summary>
        /// For Password and PasswordVerification, these bounds are checked against the untrimmed
        /// string.
        /// </summary>
        public InputFormItem(int min, int max, string def, FormInputType type)
        {
            Type = type;
            Default = def;
            _minLen = min;
            _maxLen = max;
        }

        /// <summary>
        /// Both int bounds are inclusive.
        /// </summary>
        public InputFormItem(int min, int max, int def)
        {
            Type = FormInputType.Int;
            Default = def;
            _minInt = min;
            _maxInt = max;
        }


        public InputFormItem(double min, double max, double def)
        {
            Type = FormInputType.Double;
            Default = def;
            _minDouble = min;
            _maxDouble = max;
        }

        /// <summary>
        /// Suits kinds without bounds, such as Email or PhoneId, which keep the default limits.
        /// </summary>
        public InputFormItem(FormInputType type, object def)
        {
            Type = type;
            Default = def;
        }

        /// <summary>
        /// Check has no case for Enumerable, so an item built here always fails Check.
        /// </summary>
        public InputFormItem(IEnumerable<object> items, object def)
        {
            Type = FormInputType.Enumerable;
            Default = def;
            Collection = items;
        }

        internal InputFormDisplay Display { get; set; }

        public IEnumerable<object> Collection { get; }

        public string Title { get; set; }

        public FormInputType Type { get; private set; }

        public bool Required { get; set; }

        public bool Check(string s)
        {
            bool valid = false;
            // Kinds without a case, namely Enumerable and Range, leave valid at false.
            switch (Type)
            {
                case FormInputType.Text:
                    valid = _checkText(s);
                    break;
                case FormInputType.Int:
                    valid = _checkInt(s);
                    break;
                case FormInputType.Double:
                    valid = _checkDouble(s);
                    break;
                case FormInputType.Email:
                    valid = _checkEmail(s);
                    break;
                case FormInputType.PhoneId:
                    valid = _checkPhone(s);
                    break;
                case FormInputType.Password:
                    valid = _checkPassword(s);
                    break;
                case FormInputType.PasswordVerification:
                    valid = _checkPassword(s);
                    break;
                case FormInputType.Date:
                    valid = checkDate(s);
                    break;
            }
            return valid;
        }

        private bool _checkPassword(string s)
        {
            // Required is not consulted here, so an empty password passes only when _minLen is 0.
            if (s == null || s.Length < _minLen || s.Length > _maxLen) return false;
            return true;
        }

        private bool _checkDouble(string s)
        {
            double d;
            // TryParse uses the current culture, so the decimal separator accepted depends on the
            // machine's settings.
            if (!Double.TryParse(s, out d)) return false;
            if (d < _minDouble || d > _maxDouble) return false;
            return true;
        }

        private bool _checkInt(string s)
        {
            int i;
            if (!Int32.TryParse(s, out i)) return false;
            if (i < _minInt || i > _maxInt) return false;
            return true;
        }

        private bool _checkText(string s)
        {
            // Empty text passes only when the field is optional and has no minimum length. A
            // minimum of 1 rejects empty input even when the field is optional.
            if (String.IsNullOrEmpty(s))
            {
                return !Required && _minLen == 0;
            }
            // Whitespace-only input such as "   " trims to length 0, so it fails any minimum above
            // 0.
            s = s.Trim();
            if (s.Length < _minLen || s.Length > _maxLen) return false;
            return true;
        }

        internal bool CheckRange(int min, int max)
        {
            return (min <= max);
        }

        private bool _checkEmail(string s)
        {
            if (String.IsNullOrEmpty(s))
            {
                return !Required;
            }
            return (s.ToCharArray().Count(x => x == '@') == 1 && s.LastIndexOf('.') > s.IndexOf('@') && s.LastIndexOf(".") < s.Length - 1);
        }

        private bool _checkPhone(string s)
        {
            if (String.IsNullOrEmpty(s))
            {
                return !Required;
            }
            // The regex allows only digits, '+', '-', parentheses and whitespace, one or more of
            // them, with no length or order rule, so "+()" passes.
            Regex regex = new Regex("^[+\\-0123456789()\\s]+$");
            return regex.IsMatch(s);
        }

        private bool checkDate(string s)
        {
            // Empty input passes only when the field is optional. The format needs two-digit day
            // and month, so "05/03/2024" parses and "5/3/2024" fails.
            if (!Required && string.IsNullOrEmpty(s))
            {
                return true;
            }
            if (DateTime.TryParseExact(s, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var res))
            {
                var isInRange = true;
                if (MinDate != null)
                {
                    // Both bounds are inclusive.
                    isInRange &= res >= MinDate;
                }
                if (MaxDate != null)
                {
                    isInRange &= res <= MaxDate;
                }

                return isInRange;
            }

            return false;
        }

        public object GetValue(string s)
        {
            switch (Type)
            {
                case FormInputType.Text:
                    return s;
                case FormInputType.Int:
                    // Parse throws on malformed input, unlike the TryParse used in Check.
                    return Int32.Parse(s);
                case FormInputType.Double:
                    return Double.Parse(s);
                case FormInputType.Email:
                    return s;
                case FormInputType.PhoneId:
                    return s;
                case FormInputType.PasswordVerification:
                    return s;
                case FormInputType.Password:
                    return s;
                case FormInputType.Range:
                    return new Range(_minInt, _maxInt);
                case FormInputType.Date:
                    DateTime? date = null;
                    // Empty input yields a null date. Otherwise the string is parsed with the same
                    // fixed format as checkDate and throws if it does not match.
                    if (!string.IsNullOrEmpty(s)) date = DateTime.ParseExact(s, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                    return date;
            }

            // Enumerable items have no case, so they return null.
            return null;
        }

        public object Default { get; private set; }

        public InputItemRule Rule { get; set; }

        internal static InputFormItem Range(Range range, Predicate<object> pred)
        {
            return new InputFormItem
            {
                Type = FormInputType.Range,
                Default = range,
                Predicate = pred
            };
        }
    }

    
}
