using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace Exams
{
    /// <summary>
    /// The files opened or saved lately, the latest first, kept one a line in the form of
    /// <see cref="RecentFileViewModel.Serialize"/> ("path|1" when pinned) in a file of the program's data folder
    /// </summary>
    internal static class RecentFilesManager
    {
        /// <summary>
        /// The most unpinned files kept: the oldest beyond are dropped, pinned files are always kept
        /// </summary>
        private const int MaxCount = 10;

        private static string Location => Env.ExpandAll(@"$ProgramData$\recent.dt");

        public static ObservableCollection<RecentFileViewModel> Files { get; } = new ObservableCollection<RecentFileViewModel>();

        public static void Initialize()
        {
            if (!File.Exists(Location)) return;
            foreach (var line in File.ReadAllLines(Location))
            {
                int bar = line.LastIndexOf('|');
                if (bar > 0) Files.Add(_create(line.Substring(0, bar), line.Substring(bar + 1) == "1"));
            }
        }

        /// <summary>
        /// Puts the file first, keeping its pin
        /// </summary>
        public static void Add(string path)
        {
            var file = Files.FirstOrDefault(x => string.Equals(x.FileLocation, path, StringComparison.OrdinalIgnoreCase));
            if (file != null) Files.Remove(file);
            Files.Insert(0, file ?? _create(path, false));
            foreach (var old in Files.Where(x => !x.IsPinned).Skip(MaxCount).ToList()) Files.Remove(old);
            _save();
        }

        private static RecentFileViewModel _create(string path, bool pinned)
        {
            var file = new RecentFileViewModel(path) { IsPinned = pinned };
            file.PropertyChanged += (s, e) => _save();
            return file;
        }

        private static void _save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Location));
            File.WriteAllLines(Location, Files.Select(x => x.Serialize()));
        }
    }
}
