/*
 * Checks that GetManifests on a student-card providers folder passes over a subfolder whose
 * Manifest.xml cannot be parsed and still lists the valid one by its StudentCard id.
 */
using System;
using System.IO;
using Xunit;

namespace Exams.Tests.Cards
{
    /// <summary>
    /// The student-card providers folder: one folder per provider, each described by its Manifest.xml.
    /// </summary>
    public class StudentCardProviderScannerTests
    {
        [Fact]
        public void AMalformedManifest_IsPassedOver_TheOthersAreListed()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Broken"));
            Directory.CreateDirectory(Path.Combine(dir, "Cards"));
            // Cut off before the closing bracket, so it is not well-formed XML.
            File.WriteAllText(Path.Combine(dir, "Broken", "Manifest.xml"), "<Manifest For=\"Exams\"");
            File.WriteAllText(Path.Combine(dir, "Cards", "Manifest.xml"),
                "<Manifest For=\"Exams\" Version=\"1.0\"><StudentCard Name=\"Cards\" Id=\"cards-1\" Types=\"-\" Path=\"Cards.dll\" /></Manifest>");

            var manifest = Assert.Single(StudentCardProviderScanner.GetManifests(dir));

            Assert.Equal("cards-1", manifest.StudentCard.Id);
        }
    }
}
