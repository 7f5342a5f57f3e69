using Exams.Licensing;

namespace Exams
{
    /// <summary>
    /// The running program: its identity, language, licence status and session log, set once by the start
    /// </summary>
    public class Application : System.Windows.Application
    {
        public Application()
        {
            Running = this;
        }

        /// <summary>
        /// Set as soon as the application object exists, before the start reads it
        /// </summary>
        public static Application Running { get; private set; }

        public AppInfo Infos { get; private set; }

        public string Language { get; set; }

        public LicenseStatus LicenseInfo { get; private set; }

        internal SessionInfo SessionInfo { get; private set; }

        public void SetLicenseInfo(LicenseStatus status) => LicenseInfo = status;

        public void SetInfo(AppInfo info) => Infos = info;

        internal void SetSessionInfo(SessionInfo info) => SessionInfo = info;
    }
}
