/*
 * Opens, closes and saves the single current document, keeping Document.Current, Viewer.Current
 * and the main window's view and backstage in step. Opening first tries to close any active
 * viewer, then deserializes the file and installs either a new Viewer or an ErrorView. Closing an
 * unsaved viewer asks through FileNotSavedDialog and may save first. Saving writes with
 * SerializerV1_1 and marks the file state and the viewer as saved. Save reuses the stored path
 * when the document came from a file and otherwise falls back to the SaveAs dialog.
 */
using Exams.Properties;
using Exams.Serialization;
using Exams.Views;

using System;
using System.IO;
using System.Windows;

using DialogResult = System.Windows.Forms.DialogResult;

namespace Exams
{
    ///<summary>Whenever you want to open or save an instance, use this class!</summary>
    internal class IOManager
    {
        public static MainWindow Main { get; set; }
        /// <summary>
        /// An explicitly set Main wins; otherwise the application's main window is used, which
        /// gives null if it is not a MainWindow.
        /// </summary>
        public static MainWindow MainWindow { get => Main ?? System.Windows.Application.Current.MainWindow as MainWindow; }

        #region Opening
        ///<summary>Creates a new active document by opening the file at the given path and sets the Document.Current and Viewer.Current properties</summary> <param name="path">The file you want to open</param>
        public static void OpenFile(string path)
        {      
            // When the user cancels closing, or a save requested by the dialog fails, the current
            // document stays open and nothing is read.
            if (Views.Viewer.Current != null && !CloseActiveFile()) return;

            MainWindow.IsBackstageOpened = false;

            if (File.Exists(path))
            {
                MainWindow.IsBackstageOpened = false;

                var des = FileSerializer.Deserialize(path, true); 

                if (des.IsSuccess)
                    OpenDocument(des.Document);
                
                else OpenError(des);

            }
            else OpenError(new DeserializationResult(path, false, DeserializationResult.FailReasons.Unknown));
        }

        /// <summary>
        /// A missing file arrives here with FailReasons.Unknown, and the error view is titled with
        /// the file name taken from the result's location.
        /// </summary>
        private static void OpenError(DeserializationResult des)
        {
            MainWindow.CanDismissBackstage = true;
            MainWindow.IsBackstageOpened = false;

            MainWindow.View = new ErrorView(Resources.Message_ImpossibleToOpenFile, des.GetMessage())
            {
                Title = Path.GetFileName(des.Location)
            };
        }

        internal static void OpenDocument(Document document)
        {
            Document.Current = document;
            document.OnLoad();

            var viewer = new Viewer(document, null);

            // Documents whose FileState is not marked as coming from a file are not added to the
            // recent list.
            if (document.FileState.IsFromFile)
                RecentFilesManager.Add(document.FileState.FilePath);

            MainWindow.View = viewer;
            Viewer.Current = viewer;

            // The window is shown here if it is still hidden, so opening works even before the
            // main window has appeared.
            if (!MainWindow.IsVisible)
            {
                MainWindow.ShowActivated = true;
                MainWindow.Show();
            }

            MainWindow.IsBackstageOpened = false;
            MainWindow.CanDismissBackstage = true;
        }

        #endregion

        #region Closing

        ///<summary>Tries closing the current file and shows a dialog if the file is not saved. Returns false if the active file was not closed. If there was no active file, returns false and writes something to the log</summary>
        internal static bool CloseActiveFile()
        {
            // False means both "nothing to close" and "close cancelled"; OpenFile only calls this
            // when a viewer exists.
            if (Viewer.Current == null)
            {
                AppLog.Log("Closing File", "IOManager.CloseActiveFile() called with empty viewer");
                return false;
            }

            if (Viewer.Current.IsSaved)
            {
                Viewer.Current.Close();
                CloseAndDismiss();
                return true;
            }

            var f = new FileNotSavedDialog(false);
            f.ShowDialog();

            // A true result saves and then closes, a false result closes without saving, and no
            // result cancels and keeps the file open.
            if (f.Result.HasValue)
            {
                // A save that fails or whose file dialog is cancelled keeps the file open
                if (f.Result.Value && !Save()) return false;
                Viewer.Current.Close();

                CloseAndDismiss();
                return true;
            }

            return false;
        }

        /// <summary>
        /// The backstage opens on the Home tab and cannot be dismissed, because no document is left
        /// behind it.
        /// </summary>
        public static void CloseAndDismiss()
        {
            Viewer.Current = null;
            Document.Current = null;
            MainWindow.View = null;
            MainWindow.ShowHome();
            MainWindow.OpenBackstage(MainWindow.BackstageTabs.Home, true);
            MainWindow.CanDismissBackstage = false;
        }

        #endregion

        #region Saving
        /// <summary>
        /// Returns false on cancel, on a failed write or on any exception; the path is added to
        /// recent files only after a successful write.
        /// </summary>
        public static bool SaveAs(string directory = null)
        {
            try
            {
                var extension = Resources.ExamFiles + "|*.xmdb";

                var dialog = new System.Windows.Forms.SaveFileDialog()
                {
                    Filter = extension,
                    FileName = Document.Current.Instance.Name,
                    AddExtension = true,
                    DefaultExt = ".xmdb"
                };

                if (directory != null) dialog.InitialDirectory = directory;

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    var path = dialog.FileName;
                    if (!Save(path)) return false;
                    RecentFilesManager.Add(path);
                    return true;
                }
                else return false;
            }
            catch (Exception e)
            {
                D.Log(Application.Running.Infos, "Saver -> SaveAs", e);
                return false;
            }
        }

        /// <summary>
        /// FileState and IsSaved are set only after Serialize returns, so a failed write leaves the
        /// document marked as before.
        /// </summary>
        internal static bool Save(string path)
        {
            try
            {
                var doc = Document.Current;

                var ser = new SerializerV1_1(doc);
                ser.Serialize(path);

                doc.FileState.FilePath = path;
                doc.FileState.IsFromFile = true;
                if (Viewer.Current != null) Viewer.Current.IsSaved = true;

                return true;
            }
            catch (Exception e)
            {
                D.Log(Application.Running.Infos, "Saver.Save", e);
                return false;
            }
        }

        internal static bool Save()
        {
            if (Document.Current.FileState.IsFromFile)
                return Save(Document.Current.FileState.FilePath);
            else return SaveAs();
        }
        #endregion
    }
}
