/*
 * Keeps the user-scoped settings for the main window's bounds and maximized state, and for the
 * auto-saver's on/off status and interval, plus an application-scoped web service address. The
 * values are read and written through ApplicationSettingsBase's indexer under each property's own
 * name.
 */
using System.Configuration;

namespace Exams.Properties
{
    /// <summary>
    /// The user's settings of the program: the main window's bounds and the auto-saver
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the single instance so access to it is synchronized; the cast back to
        /// Settings keeps the typed properties.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// NaN (nothing stored) leaves the window at its own size and place
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("NaN")]
        public double Width
        {
            get { return (double)this["Width"]; }
            set { this["Width"] = value; }
        }

        /// <summary>
        /// Like Width, NaN means no stored height.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("NaN")]
        public double Height
        {
            get { return (double)this["Height"]; }
            set { this["Height"] = value; }
        }

        /// <summary>
        /// NaN in either coordinate means no stored position.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("NaN")]
        public double PositionX
        {
            get { return (double)this["PositionX"]; }
            set { this["PositionX"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("NaN")]
        public double PositionY
        {
            get { return (double)this["PositionY"]; }
            set { this["PositionY"] = value; }
        }

        /// <summary>
        /// Stored apart from the bounds, which stay the normal-size ones.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool IsMaximized
        {
            get { return (bool)this["IsMaximized"]; }
            set { this["IsMaximized"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool Auto_saver_status
        {
            get { return (bool)this["Auto_saver_status"]; }
            set { this["Auto_saver_status"] = value; }
        }

        /// <summary>
        /// The address of the program's web service
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("http://localhost:8080/")]
        public string ServiceAddress
        {
            // Application-scoped, so there is no setter and the value comes only from the
            // configuration or this default.
            get { return (string)this["ServiceAddress"]; }
        }

        /// <summary>
        /// In minutes
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("5")]
        public double Auto_saver_interval
        {
            // Defaults to 5 minutes.
            get { return (double)this["Auto_saver_interval"]; }
            set { this["Auto_saver_interval"] = value; }
        }
    }
}
