/*
 * Passes tagged log entries, as text or exceptions, to D.Log with the running application's Infos.
 */
using System;

namespace Exams
{
    static class AppLog
    {
        internal static void Log(string tag, string value)
        {
            // Application.Running must already be set.
            D.Log(Application.Running.Infos, tag, value);
        }

        internal static void Log(string tag, Exception ex)
        {
            D.Log(Application.Running.Infos, tag, ex);
        }

        public static bool Forced { get; set; }
    }
}
