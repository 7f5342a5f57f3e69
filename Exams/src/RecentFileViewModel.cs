/*
 * Builds a list entry from a file path, reads its name and last-write date once, and raises
 * PropertyChanged on every pin change so bound views refresh.
 */
using System.ComponentModel;
using System.IO;

namespace Exams
{
    public class RecentFileViewModel : INotifyPropertyChanged
    {
        private bool _ispinned;

        public RecentFileViewModel(string path)
        {
            FileLocation = path;
            FileName = System.IO.Path.GetFileName(path);
            // Holds the file's last write time as a short date, not when it was opened.
            LastOpened = File.GetLastWriteTime(path).ToShortDateString();
        }

        public string FileName { get; set; }
        public string FileLocation { get; set; }
        public string LastOpened { get; set; }

        /// <summary>
        /// Gives the location, a bar, then 1 or 0 for the pin, e.g. "a.exam|1".
        /// </summary>
        public string Serialize() => FileLocation + "|" + (IsPinned ? "1" : "0");

        public bool IsPinned
        {
            get { return _ispinned; }
            set
            {
                _ispinned = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsPinned"));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
