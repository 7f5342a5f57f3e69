using Exams.Properties;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Exams
{
    /// <summary>
    /// Small services of the program: files, colours, images, dialogs and texts
    /// </summary>
    internal static class Helper
    {
        /// <summary>
        /// Whether another process of this program is running
        /// </summary>
        internal static bool OtherInstanceExists()
        {
            var current = Process.GetCurrentProcess();
            return Process.GetProcessesByName(current.ProcessName).Any(x => x.Id != current.Id);
        }

        /// <summary>
        /// Creates an empty file and its folders; a relative path is taken from the base folder
        /// </summary>
        internal static void CreateFile(string path, string baseDir)
        {
            path = Path.Combine(baseDir, path);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.CreateText(path).Close();
        }

        /// <summary>
        /// Reads a colour written as a name or as "#AARRGGBB", "#RRGGBB"
        /// </summary>
        internal static Color ColorFromString(string value) => (Color)ColorConverter.ConvertFromString(value);

        internal static string ColorToString(Color color) => color.ToString(CultureInfo.InvariantCulture);

        internal static SolidColorBrush BrushFromString(string value) => new SolidColorBrush(ColorFromString(value));

        /// <summary>
        /// Asks for a picture; null when cancelled
        /// </summary>
        internal static string SelectImage() => _open("Images|*.png;*.tiff;*.jpg;*.jpeg");

        /// <summary>
        /// Asks for an exams file; null when cancelled
        /// </summary>
        internal static string RequestFile() => _open(Resources.ExamFiles + "|*.xmdb;*.exams");

        private static string _open(string filter)
        {
            var dialog = new OpenFileDialog { Filter = filter };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }

        internal static bool IsValidName(string name) => !string.IsNullOrWhiteSpace(name);

        internal static bool IsRTLLanguage(string language) => !string.IsNullOrEmpty(language) && new CultureInfo(language).TextInfo.IsRightToLeft;

        /// <summary>
        /// The folder of the program's files
        /// </summary>
        internal static string GetBaseLocation() => AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// A resource of the program by its path, as "Assets/dark_scrollbar.xml"
        /// </summary>
        internal static Stream GetResourceStream(string path) => System.Windows.Application.GetResourceStream(new Uri(path, UriKind.Relative))?.Stream;

        internal static ImageSource GetBitmap(byte[] data) => _bitmap(new MemoryStream(data));

        /// <summary>
        /// An image given by a plug-in: an image, its bytes, a stream or a location
        /// </summary>
        internal static ImageSource GetBitmap(object source)
        {
            switch (source)
            {
                case ImageSource image: return image;
                case byte[] data: return GetBitmap(data);
                case Stream stream: return _bitmap(stream);
                case string location: return new BitmapImage(new Uri(location, UriKind.RelativeOrAbsolute));
                default: return null;
            }
        }

        private static ImageSource _bitmap(Stream stream)
        {
            var image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = stream;
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.EndInit();
            image.Freeze();
            return image;
        }

        /// <summary>
        /// Puts the values in place of the hashes of the text, in their order: "# of #" with 1, 2 gives "1 of 2"
        /// </summary>
        internal static string ReplaceHashes(string text, params string[] values)
        {
            var sb = new StringBuilder();
            int i = 0;
            foreach (var c in text)
            {
                if (c == '#' && i < values.Length) sb.Append(values[i++]);
                else sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Writes the table to a Word document named after the given name and opens it; returns its location, or null
        /// </summary>
        internal static string Export(GridWordTable table, string name)
        {
            var path = table.Save(Path.Combine(Path.GetTempPath(), string.Concat(name.Split(Path.GetInvalidFileNameChars())) + ".docx"));
            if (path != null) OpenNewDocxFile(path);
            return path;
        }

        /// <summary>
        /// Opens the file with the program the system gives to it (Word for a .docx); as a new document based on
        /// the file when that program offers it
        /// </summary>
        internal static void OpenInWord(string file, bool asNewDocument)
        {
            var start = new ProcessStartInfo(file) { UseShellExecute = true };
            if (asNewDocument && start.Verbs.Contains("New")) start.Verb = "New";
            Process.Start(start);
        }

        /// <summary>
        /// Opens a generated document as a new, unsaved one
        /// </summary>
        internal static void OpenNewDocxFile(string path) => OpenInWord(path, true);
    }
}
