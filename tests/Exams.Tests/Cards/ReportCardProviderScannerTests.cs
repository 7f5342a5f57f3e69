/*
 * Checks the scanner of a report-card providers folder on throwaway temp folders: GetManifests
 * lists only subfolders whose Manifest.xml parses, with name, id and folder, and Scan removes a
 * subfolder marked deleted.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Exams.Tests.Cards
{
    /// <summary>
    /// The report-card providers folder: one folder per provider, each described by its Manifest.xml.
    /// </summary>
    public class ReportCardProviderScannerTests
    {
        /// <summary>
        /// A new GUID names the folder so that runs share nothing; each given provider gets an
        /// empty subfolder.
        /// </summary>
        static string Folder(params string[] providers)
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            foreach (var name in providers)
                Directory.CreateDirectory(Path.Combine(dir, name));
            return dir;
        }

        [Fact]
        public void InstalledProviders_AreListedByTheirManifests_FoldersWithoutOrWithABrokenOneAreNot()
        {
            string dir = Folder("Cards", "Empty", "Broken");
            // Cut off before its closing bracket, so the XML cannot be parsed; like Empty, which
            // has no manifest, it must not be listed.
            File.WriteAllText(Path.Combine(dir, "Broken", "Manifest.xml"), "<Manifest For=\"Exams\"");
            File.WriteAllText(Path.Combine(dir, "Cards", "Manifest.xml"),
                "<Manifest For=\"Exams\" Version=\"3.0\"><ReportCard Name=\"Cards\" Id=\"cards-1\" Types=\"-\" Path=\"Cards.dll\" /></Manifest>");

            var manifest = Assert.Single(ReportCardProviderScanner.GetManifests(dir));

            Assert.Equal(("Cards", "cards-1"), (manifest.ReportCard.Name, manifest.ReportCard.Id));
            Assert.Equal(Path.Combine(dir, "Cards"), manifest.Directory);
        }

        [Fact]
        public void ADeletedProvider_GoesAtTheNextScan()
        {
            string dir = Folder("Old");
            // The file named deleted marks the folder: the test expects Scan to list nothing and
            // delete the folder from disk.
            File.WriteAllText(Path.Combine(dir, "Old", "deleted"), string.Empty);

            Assert.Empty(ReportCardProviderScanner.Scan(dir));
            Assert.False(Directory.Exists(Path.Combine(dir, "Old")));
        }
    }
}
