/*
 * Periodically writes a copy of the current document into an Unsaved folder under the user's
 * application data and keeps only the newest `AutoSavedCount` copies. A static timer drives the
 * saves. `Init` loads the interval and the enabled flag from settings and then sets `IsLoaded`,
 * after which any change to either is written back to settings. The interval is exposed in
 * minutes, while the timer works in milliseconds.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Timers;
using Exams.Properties;
using Exams.Serialization;

namespace Exams
{
    class AutoSaver
    {
        public static readonly string Appdata = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        public static readonly Timer Timer = new Timer();
        public static int AutoSavedCount = 10;

        static AutoSaver()
        {
            // Default of 5 minutes (300000 ms) until `Init` applies the stored setting.
            Timer.Interval = 1000 * 60 * 5;
            Timer.AutoReset = true;
            Timer.Elapsed += Timer_Elapsed;
        }

        public static void Init()
        {
            // These are set before `IsLoaded`, so loading them does not write them straight back.
            // The stored values must be a double and a bool, or the casts throw.
            Interval = (double)Settings.Default["Auto_saver_interval"];
            IsEnabled = (bool)Settings.Default["Auto_saver_status"];
            IsLoaded = true;
        }

        public static string UnsavedFolder => System.IO.Path.Combine(Appdata, Env.Expand("$CompanyName$"), Env.Expand("$AppName$"), "Unsaved");

        private static void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The document belongs to the UI thread.
            System.Windows.Application.Current?.Dispatcher.Invoke(_save);
        }

        private static void _save()
        {
            var doc = Document.Current;
            if (doc == null) return;
            try
            {
                Directory.CreateDirectory(UnsavedFolder);
                // A copy is not the document's file: its state is kept as it was.
                var state = doc.FileState;
                bool isFromFile = state.IsFromFile;
                var fileId = state.FileId;
                var created = state.CreationDate;
                var creator = state.Creator;
                new SerializerV1_1(doc).Serialize(Path.Combine(UnsavedFolder, $"{doc.Id}_{DateTime.Now:yyyyMMddHHmmss}.xmdb"));
                state.IsFromFile = isFromFile;
                state.FileId = fileId;
                state.CreationDate = created;
                state.Creator = creator;

                // Sorts the copies newest first and deletes all beyond `AutoSavedCount`; with 12
                // files and a count of 10, the 2 oldest go. Copies of every document share this
                // one limit.
                foreach (var old in new DirectoryInfo(UnsavedFolder).GetFiles("*.xmdb").OrderByDescending(x => x.LastWriteTime).Skip(AutoSavedCount))
                    old.Delete();
            }
            catch (Exception ex)
            {
                // Errors are logged instead of thrown so the timer keeps running.
                AppLog.Log("AutoSaver.Save", ex);
            }
        }

        public static bool IsEnabled
        {
            get { return Timer.Enabled;}
            set { _setIsEnabled(value); }
        }

        private static void _setIsEnabled(bool value)
        {
            Timer.Enabled = value;
            // Raised even before `IsLoaded`, so bindings update during `Init` too.
            StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs("IsEnabled"));
            if (IsLoaded)
            {
                Settings.Default["Auto_saver_status"] = value;
                Settings.Default.Save();
            }
            
        }

        public static double Interval
        {
            // An interval of 2.5 minutes is stored as 150000 ms and read back as 2.5.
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

        /// <summary>
        /// WPF binds to static properties through an event with this name and signature.
        /// </summary>
        public static event EventHandler<PropertyChangedEventArgs> StaticPropertyChanged;
    }
}
