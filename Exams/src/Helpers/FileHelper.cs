/*
 * Asks the user for a file through the standard open and save dialogs. Each method returns the
 * chosen full path, or null when the dialog is cancelled. Filters use the dialog form
 * "description|*.ext", as "xml|*.xml".
 */
using System.Windows.Forms;

namespace Exams.Helpers
{
    public static class FileHelper
    {
        public static string GetExistingFileName(string filter)
        {
            var dialog = new OpenFileDialog()
            {
                Filter = filter,
                CheckFileExists = true
            };
            return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
        }

        /// <summary>
        /// The extension is given with its dot (".docx") and makes the filter; the directory, when
        /// given, is where the dialog opens.
        /// </summary>
        public static string GetSaveLocation(string fileName, string extension, string directory)
        {
            var dialog = new SaveFileDialog()
            {
                Filter = extension.TrimStart('.') + "|*" + extension,
                FileName = fileName ?? string.Empty,
                AddExtension = true,
                DefaultExt = extension
            };
            if (directory != null) dialog.InitialDirectory = directory;
            return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
        }

        public static string GetDocXSaveLocation(string fileName)
        {
            return GetSaveLocation(fileName, ".docx", null);
        }
    }
}
