/*
 * Installs a report card provider by extracting a zip archive into the provider directory. Install
 * first checks whether a folder named after the zip file already exists and removes it when
 * overwriting is allowed, then extracts. The outcome is reported through the AlreadyExists,
 * ExtractionFailed and IsSuccess flags rather than through exceptions.
 */
using Exams.Packaging;
using System;
using System.Linq;
using System.Windows;
using System.IO;

namespace Exams.Models
{
    class ReportCardProviderInstaller
    {
        string dir = ReportCardHub.ProviderDirectory;
        private string _path;

        public ReportCardProviderInstaller(string zipFilePath, bool overwrite = false)
        {
            this._path = zipFilePath;
            OverwriteExisting = overwrite;

        }

       
        public bool ExtractionFailed { get; set; }
        public bool AlreadyExists { get; set; }
        public bool IsSuccess { get; private set; }

        public bool OverwriteExisting { get; set; }

        public bool SameIdReportCardProvider { get; set; }

        public void Install()
        {
            if (alreadyExists())
            {
                AlreadyExists = true;
            }

            try
            {
                if (AlreadyExists && OverwriteExisting)
                {
                    // already exists but you allow overwritting the provider
                    try
                    {
                        // A failed delete is logged, but extraction still goes ahead.
                        Directory.Delete(Path.Combine(dir, (Path.GetFileNameWithoutExtension(this._path))), true);
                    }
                    catch (Exception ex)
                    {
                        AppLog.Log("ReportCardInstaller.Install", ex);
                    }
                }
                ZipUtility.Extract(this._path, ReportCardHub.ProviderDirectory);
                // Set only when extraction returns without throwing.
                IsSuccess = true;
            }
            catch (Exception ex)
            {
                ExtractionFailed = true;
                AppLog.Log("Misc.DownloadReportCardProvider", ex);
            }
        }

        /// <summary>
        /// Compares the zip's file name without its extension to each provider folder name,
        /// ignoring case, so "Grades.zip" matches a folder named "grades".
        /// </summary>
        bool alreadyExists()
        {
            if (Directory.Exists(ReportCardHub.ProviderDirectory))
            {
                var folders = Directory.GetDirectories(ReportCardHub.ProviderDirectory);

                return folders.Any(x =>
                {
                    return string.Compare(Path.GetFileNameWithoutExtension(this._path), Path.GetFileName(x), true) == 0;
                });
            }

            return false;
        }
    }


}
