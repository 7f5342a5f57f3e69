/*
 * Turns a culture code into a language name for display. It first checks a small table keyed by
 * language prefix, then falls back to the .NET native name with any parenthesised part removed.
 * Errors are logged and give null. The code "-" maps to the unspecified label only when the
 * parameter is "neutral".
 */
using Exams.Data;
using Exams.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Exams.Converters
{
    internal class LanguageDisplayNameConverter : IValueConverter
    {
        Dictionary<string, string> langues = new Dictionary<string, string>() 
        { 
            { "mos-bf", "Moore" }, 
            { "dyu-bf", "Dioula" },
        };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string code = value as string;
            if (code != null && !String.IsNullOrEmpty((string)value) && code != "-")
            {
                try
                {
                    string[] parts = code.Split('-');
                    if (parts.Length > 1)
                    {
                        // Matches only the language prefix, case-insensitively, and only for codes
                        // with a dash. For example, "MOS-xx" gives Moore, but plain "mos" falls
                        // through.
                        string country = langues.Keys.FirstOrDefault(x => String.Compare(x.Split('-')[0], parts[0], true) == 0);
                        if (country != null) return langues[country];
                    }
                    CultureInfo ci = new CultureInfo(code);
                    if (ci.NativeName != null && ci.NativeName.Contains("("))
                    {
                        int index = ci.NativeName.IndexOf("(");
                        // A native name such as "français (France)" is cut just before the
                        // parenthesis, so it keeps a trailing space.
                        if (index >= -1) return ci.NativeName.Substring(0, index);
                    }
                    return ci.NativeName;

                }
                catch (Exception ex)
                {
                    // A code the CultureInfo constructor rejects ends up here and then returns
                    // null.
                    AppLog.Log("LanguageDisplayConverter", ex);
                }
            }
            if (parameter != null && (string)parameter == "neutral" && (string)value == "-") return Resources.Label_Unspecified;
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
