/*
 * Discovers report card packages in the subfolders of a directory. A subfolder holding a file
 * named deleted is removed instead of read; when removal fails, the marker is kept so the next
 * scan tries again. Every other subfolder whose Manifest.xml deserializes yields one tuple of the
 * manifest and a provider from ReportCardProviderReader, tried as V3, then V2, then V1, with null
 * when none loads. GetManifests lists the manifests only, with no deletion or provider loading.
 */
using Exams.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Exams
{
    internal static class ReportCardProviderScanner
    {
        public static string LocationPaths { get; set; }

        public static IEnumerable<Tuple<ReportCardManifest, object>> Scan(string directory)
        {
            List<Tuple<ReportCardManifest, object>> list = new List<Tuple<ReportCardManifest, object>>();
            // A missing directory gives an empty list rather than an exception.
            if ((!Directory.Exists(directory))) return list;

            var folders = Directory.GetDirectories(directory);
            List<string> cards = new List<string>();
            foreach (var item in folders)
            {
                // The marker is checked before the manifest, so a flagged folder is never loaded,
                // even if it holds a valid package.
                if (File.Exists(Path.Combine(item, "deleted")))
                    DeleteDeletedCards(item);
                else
                    cards.Add(item);
            }

            foreach (var item in cards)
            {
                var manifest = ReadManifest(item);
                if ((manifest != null))
                {
                    // Newest version first: the first that loads is kept, e.g. a manifest listing
                    // both the V2 and V1 identifiers yields a V2 provider. Storing it as object
                    // leaves callers to test which interface it implements.
                    object provider = ReportCardProviderReader.ReadV3(manifest);
                    if (provider == null)
                    {
                        provider = ReportCardProviderReader.ReadV2(manifest);
                        if (provider == null)
                        {
                            provider = ReportCardProviderReader.ReadV1(manifest);
                            if (provider != null)
                                list.Add(new Tuple<ReportCardManifest, object>(manifest, provider));
                            else
                                list.Add(new Tuple<ReportCardManifest, object>(manifest, null));
                        }
                        else
                            list.Add(new Tuple<ReportCardManifest, object>(manifest, provider));
                    }
                    else
                        list.Add(new Tuple<ReportCardManifest, object>(manifest, provider));
                }
            }
            return list;
        }

        static bool DeleteDeletedCards(string directory)
        {
            try
            {
                Directory.Delete(directory, true);
            }
            catch (Exception e)
            {
                AppLog.Log("deleting_report_card" + "\nDir:" + directory, e);
                try
                {
                    // Part of the folder, the marker included, may already be gone when deletion
                    // fails partway; recreating the marker keeps the folder flagged for the next
                    // Scan.
                    string deleteFile = Path.Combine(directory, "deleted");
                    if (!File.Exists(deleteFile))
                        File.Create(deleteFile).Close();
                }
                catch (Exception e2)
                {
                    AppLog.Log("recreating_deleted_file", e2);
                }
                return false;
            }
            return true;
        }

        public static ReportCardManifest ReadManifest(string directory)
        {
            string file = Path.Combine(directory, "Manifest.xml");
            // A folder without Manifest.xml is not a package; null tells callers to skip it.
            if ((!File.Exists(file))) return null;
            XmlSerializer serializer = new XmlSerializer(typeof(ReportCardManifest));
            ReportCardManifest manifest;
            using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                try
                {
                    manifest = serializer.Deserialize(stream) as ReportCardManifest;
                }
                catch (InvalidOperationException)
                {
                    return null;
                }
                if ((manifest != null))
                {
                    // AbsolutePath and Directory come from the file system, not the XML;
                    // ReportCardProviderReader builds the assembly path from Directory.
                    manifest.AbsolutePath = file;
                    manifest.Directory = directory;
                }
            }
            return manifest;
        }

        public static IEnumerable<ReportCardManifest> GetManifests(string directory)
        {
            List<ReportCardManifest> list = new List<ReportCardManifest>();
            // Unlike Scan, this throws if the directory does not exist and includes folders marked
            // deleted.
            var directories = Directory.GetDirectories(directory);
            foreach (var item in directories)
            {
                var manifest = ReadManifest(item);
                if ((manifest != null))
                {
                    list.Add(manifest);
                }
            }
            return list;
        }
    }
}
