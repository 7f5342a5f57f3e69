/*
 * Static application values: the version string is read once from the executing assembly's
 * metadata in the static constructor, the name comes from the resources on each access, and the
 * support address and hash are fixed literals.
 */
using System;
using System.Reflection;

namespace Exams {
    public static class Constants {
        static Constants() {
            APP_VERSION = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
        public static string AppName {
            get {
                return Properties.Resources.APP_NAME;
            }
        }
        public static string APP_VERSION { get; private set; }
        public static string SUPPORT_ADDRESS {
            get {
                return "contact@supportdesk.example";
            }
        }
        public static string Hash {
            get {
                return "68445988f669dcc1ba10705c2add3bbf223baa32aabde25016f2a13834772b0b";
            }
        }
    }
}
