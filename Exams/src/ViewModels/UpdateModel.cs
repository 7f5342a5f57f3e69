/*
 * Checks a server for a newer application version, downloads it into the ProgramData Updates
 * folder, registers the downloaded file, and lets the user copy it elsewhere. CheckUpdateCommand
 * stores the server reply in Result and fills the info text. DownloadUpdateCommand reads Result to
 * choose FilePath and starts an asynchronous WebClient download. The WebClient's progress and
 * completion handlers update bindable dependency properties on the UI thread. The check must
 * succeed before a download can start, and SaveAsCommand copies only a finished download.
 */
using Exams.Commands;
using Exams.Helpers;
using Exams.Models;
using Exams.Properties;
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Input;

namespace Exams.ViewModels
{
    public class UpdateModel : DependencyObject
    {
        /// <summary>
        /// Set only by a successful check. While it is null, the download command does nothing, and
        /// registration reads its Version.
        /// </summary>
        private UpdateResult Result;

        public UpdateModel() {
            _setCommands();
        }

        private void _setCommands() {
            CheckUpdateCommand = new BasicCommand(_checkUpdate);
            DownloadUpdateCommand = new BasicCommand(_download);
            SaveAsCommand = new BasicCommand(_saveAs);
        }

        /// <summary>
        /// Does nothing until IsDownloadCompleted is true and the file exists. A null path from the
        /// save-location helper skips the copy. An existing target is overwritten, and copy
        /// failures are logged rather than rethrown.
        /// </summary>
        private void _saveAs(object obj) {
            if(IsDownloadCompleted) {
                if (FilePath != null && File.Exists(FilePath)) {
                    string path = FileHelper.GetDocXSaveLocation(Path.GetFileName(FilePath));
                    if (path != null) {
                        try {
                            File.Copy(FilePath, path, true);
                        } catch (Exception e) {
                            AppLog.Log("Copying_update", e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Assigned by _download before the transfer begins, and later read by registration and
        /// Save As.
        /// </summary>
        public string FilePath { get; set; }

        private void _download(object obj) {
            if (Result != null) {
                // A server name such as "..\x.exe" contains a path separator, which is an invalid
                // file-name character, so a "D"-format GUID is used instead. This keeps the file
                // directly inside the Updates folder.
                var fileName = _isPlainFileName(Result.FileName) ? Result.FileName : Guid.NewGuid().ToString("D");
                FilePath = Path.Combine(Env.ExpandAll(@"$ProgramData$\Updates"), fileName);
            }

            if (Result != null) {
                var wc = new WebClient();
                wc.DownloadFileCompleted += Wc_DownloadFileCompleted;
                wc.DownloadProgressChanged += Wc_DownloadProgressChanged;
                // Set before the call because DownloadFileAsync returns at once, and all further
                // state changes arrive through the two handlers.
                IsDownloading = true;
                wc.DownloadFileAsync(new Uri(Result.DownloadLink), FilePath);
            }
        }

        /// <summary>
        /// Rejects null or blank names, names with invalid file-name characters, and names made
        /// only of dots and spaces, such as "." or "..".
        /// </summary>
        private static bool _isPlainFileName(string name) {
            return !string.IsNullOrWhiteSpace(name)
                && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && name.Trim('.', ' ').Length > 0;
        }

        private void Wc_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e) {
            // WebClient events may be raised off the UI thread. A DependencyObject's properties
            // can only be set on its owning thread, so the work is marshalled through Dispatcher.
            Dispatcher.Invoke(() => {
                _updateProgress(e);
            });
        }

        private void _updateProgress(DownloadProgressChangedEventArgs e) {
            // Example: 2,500,000 of 10,000,000 bytes at 25 percent gives DownloadProgress 0.25 and
            // ProgressText "2.5/10". These are decimal megabytes, unlike the 1024×1024 used for
            // the size in the check. The numbers are formatted with the current culture.
            this.IsDownloading = e.ProgressPercentage < 100;
            this.DownloadProgress = e.ProgressPercentage / 100.0;
            this.ProgressText = Math.Round(e.BytesReceived / 1000000.0, 2).ToString() + '/' + Math.Round(e.TotalBytesToReceive / 1000000.0, 2).ToString();
        }

        private void Wc_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e) {
            (sender as WebClient).Dispose();
            Dispatcher.Invoke(() => {
                // A cancelled or failed transfer sets only IsDownloadFailed, so Save As stays
                // unavailable.
                if (e.Cancelled || e.Error != null) {
                    IsDownloadFailed = true;
                } else {
                    IsDownloadCompleted = true;
                    _registerUpdate();
                }
                // Cleared in both branches, so the view leaves its downloading state even after a
                // failure.
                IsDownloading = false;
            });
        }

        public ICommand SaveAsCommand { get; set; }

        #region V
        /// <summary>
        /// Bindable state for the view. The flags default to false, the texts to null and the
        /// progress to 0.0.
        /// </summary>
        public bool IsChecking {
            get { return (bool)GetValue(IsCheckingProperty); }
            set { SetValue(IsCheckingProperty, value); }
        }

        public static readonly DependencyProperty IsCheckingProperty =
            DependencyProperty.Register("IsChecking", typeof(bool), typeof(UpdateModel), new PropertyMetadata(false));

        public bool IsError {
            get { return (bool)GetValue(IsErrorProperty); }
            set { SetValue(IsErrorProperty, value); }
        }

        public static readonly DependencyProperty IsErrorProperty =
            DependencyProperty.Register("IsError", typeof(bool), typeof(UpdateModel), new PropertyMetadata(false));

        public bool IsUpdateAvailable {
            get { return (bool)GetValue(IsUpdateAvailableProperty); }
            set { SetValue(IsUpdateAvailableProperty, value); }
        }

        public static readonly DependencyProperty IsUpdateAvailableProperty =
            DependencyProperty.Register("IsUpdateAvailable", typeof(bool), typeof(UpdateModel), new PropertyMetadata(false));

        public string ProgressText {
            get { return (string)GetValue(ProgressTextProperty); }
            set { SetValue(ProgressTextProperty, value); }
        }

        public static readonly DependencyProperty ProgressTextProperty =
            DependencyProperty.Register("ProgressText", typeof(string), typeof(UpdateModel), new PropertyMetadata(null));

        public double DownloadProgress {
            get { return (double)GetValue(DownloadProgressProperty); }
            set { SetValue(DownloadProgressProperty, value); }
        }

        public static readonly DependencyProperty DownloadProgressProperty =
            DependencyProperty.Register("DownloadProgress", typeof(double), typeof(UpdateModel), new PropertyMetadata(0.0));

        public bool IsDownloadCompleted {
            get { return (bool)GetValue(IsDownloadCompletedProperty); }
            set { SetValue(IsDownloadCompletedProperty, value); }
        }

        public static readonly DependencyProperty IsDownloadCompletedProperty =
            DependencyProperty.Register("IsDownloadCompleted", typeof(bool), typeof(UpdateModel), new PropertyMetadata(false));

        public bool IsDownloadFailed {
            get { return (bool)GetValue(IsDownloadFailedProperty); }
            set { SetValue(IsDownloadFailedProperty, value); }
        }

        public static readonly DependencyProperty IsDownloadFailedProperty =
            DependencyProperty.Register("IsDownloadFailed", typeof(bool), typeof(UpdateModel), new PropertyMetadata(false));

        public bool IsDownloading {
            get { return (bool)GetValue(IsDownloadingProperty); }
            set { SetValue(IsDownloadingProperty, value); }
        }

        public static readonly DependencyProperty IsDownloadingProperty =
            DependencyProperty.Register("IsDownloading", typeof(bool), typeof(UpdateModel), new PropertyMetadata(false));

        public string UpdateInfoText {
            get { return (string)GetValue(UpdateInfoTextProperty); }
            set { SetValue(UpdateInfoTextProperty, value); }
        }

        public static readonly DependencyProperty UpdateInfoTextProperty =
            DependencyProperty.Register("UpdateInfoText", typeof(string), typeof(UpdateModel), new PropertyMetadata(null));
        #endregion

        public ICommand CheckUpdateCommand { get; set; }
        public ICommand DownloadUpdateCommand { get; set; }

        /// <summary>
        /// Resets the status flags before the request, so an earlier result or error is not shown
        /// while the check runs.
        /// </summary>
        private async void _checkUpdate(object obj) {
            var appversion = Constants.APP_VERSION;
            IsChecking = true;
            IsError = false;
            IsUpdateAvailable = false;
            var result = await Request.Get<UpdateResult>("update", "version", Env.Expand("$Version$"), "Edition", "Personal", "Channel", "Release");
            IsChecking = false;
            if (result.IsSuccess) {
                Result = result.Result;
                IsChecking = false;
                IsError = false;
                // Version.Parse compares each component numerically, so 1.10.0 counts as newer
                // than 1.9.2, which a string comparison would get wrong. A malformed version
                // string throws here.
                if (Version.Parse(Result.Version).CompareTo(Version.Parse(appversion)) > 0) {
                    IsUpdateAvailable = true;
                    // The size is shown in MiB. For example, a Length of 5,242,880 gives "5". A
                    // missing LastModified passes null for the date.
                    UpdateInfoText = Helper.ReplaceHashes(
                        Resources.Label_UpdateInfoText,
                        Result.Version,
                        Math.Round(Result.Length / (1024.0 * 1024.0), 2).ToString(),
                        Result.LastModified?.ToShortDateString()
                    );
                } else {
                    // An equal or older server version leaves IsUpdateAvailable false.
                    UpdateInfoText = Resources.Message_NoUpdateAvailable;
                }
            } else {
                // On failure, Result keeps any value from an earlier successful check, and IsError
                // is not set here.
                result.ShowError();
            }
        }

        /// <summary>
        /// Shape of the server's update reply. Length is a byte count.
        /// </summary>
        [Serializable]
        public class UpdateResult
        {
            public string Version { get; set; }
            public string Channel { get; set; }
            public string Edition { get; set; }
            public string DownloadLink { get; set; }
            public DateTime? LastModified { get; set; }
            public int Length { get; set; }
            public string FileName { get; set; }
        }

        private void _registerUpdate() {
            // Called only on the UI thread after a successful download, with the FilePath the file
            // was written to.
            UpdateManager.Register(FilePath, Result.Version, null);
        }
    }
}
