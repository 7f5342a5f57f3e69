/*
 * Keeps named values and replaces $Name$ tokens in strings with them. ExpandAll also expands %VAR%
 * environment variables afterwards. The static constructor fills the table once, so
 * Application.Running and its Infos must already be set when Env is first used.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Exams
{
    internal static class Env
    {
        public static string MENTION_TEMPLATES_LOCATION { get; }
        public static string REPORT_CARDS_LOCATION { get; }

        static Dictionary<string, string> variables = new Dictionary<string, string>();

        static Env()
        {
            RegisterVariables();
        }

        static void RegisterVariables()
        {
            Register("AppName", "Exams");
            // Falls back to Constants.APP_VERSION when Infos carries no version.
            Register("Version", Application.Running.Infos.Version ?? Constants.APP_VERSION);
            Register("CompanyName", "Norladex Systems");
            Register("AppVersion", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());

            //disk data
            Register("ProgramData", ExpandAll("%LocalAppData%\\$CompanyName$\\$AppName$"));
            // ProgramData is stored already expanded, so CommonData ends up holding the same path.
            Register("CommonData", ExpandAll("$ProgramData$"));
            Register("UserData", ExpandAll("%LocalAppData%\\$CompanyName$\\$AppName$"));
        }

        static void Register(string name, string value)
        {
            // Add throws when the same name is registered twice.
            variables.Add(name, value);
        }

        public static string Expand(string input)
        {
            StringBuilder sb = new StringBuilder(input);
            foreach (var item in variables)
            {
                // Unknown tokens are left as they are; for example, "$AppName$\logs" gives
                // "Exams\logs".
                sb.Replace("$" + item.Key + "$", item.Value);
            }
            return sb.ToString();
        }

        public static string ExpandAll(string input)
        {
            return Environment.ExpandEnvironmentVariables(Expand(input));
        }

        public static string COMMON_APPDATA_LOCATION;
    }
}
