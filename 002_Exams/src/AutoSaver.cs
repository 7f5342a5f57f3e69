using System;
using System.ComponentModel;
using System.Timers;
using Exams.Properties;

namespace Exams
{
    class AutoSaver
    {
        public static readonly string Appdata = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        public static readonly Timer Timer = new Timer();
        public static int AutoSavedCount = 10;

        static AutoSaver()
        {
            Timer.Interval = 1000 * 60 * 5;
            Timer.AutoReset = true;
            Timer.Elapsed += Timer_Elapsed;
        }

        public static void Init()
        {
        }

        public static string UnsavedFolder => System.IO.Path.Combine(Appdata, Env.Expand("$CompanyName$"), Env.Expand("$AppName$"), "Unsaved");

        private static void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            
        }

        public static bool IsEnabled
        {
            get { return Timer.Enabled;}
            set { _setIsEnabled(value); }
        }

        private static void _setIsEnabled(bool value)
        {
            Timer.Enabled = value;
            StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs("IsEnabled"));
            if (IsLoaded)
            {
                Settings.Default["Auto_saver_status"] = value;
                Settings.Default.Save();
            }
            
        }

        public static double Interval
        {
            get { return Timer.Interval / (1000 * 60); }
            set { _setInterval(value); }
        }

        private static void _setInterval(double value)
        {
            Timer.Interval = value * 60 * 1000;
            StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs("Interval"));
            if (IsLoaded)
            {
                Settings.Default["Auto_saver_interval"] = value;
                Settings.Default.Save();
            }
        }

        public static bool IsLoaded { get; internal set; } = false;

        public static event EventHandler<PropertyChangedEventArgs> StaticPropertyChanged;
    }
}
