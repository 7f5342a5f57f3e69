/*
 * Checks that Asset.Get opens a file by its name inside the static ASSET_PATH folder, which the
 * test points at a fresh temp folder holding one read-only file.
 */
using System.IO;
using Xunit;

namespace Exams.Tests.Common
{
    public class AssetTests
    {
        [Fact]
        public void An_asset_is_read_from_the_asset_folder()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            File.WriteAllText(Path.Combine(folder, "a.txt"), "asset");
            File.SetAttributes(Path.Combine(folder, "a.txt"), FileAttributes.ReadOnly);
            Asset.ASSET_PATH = folder;

            using (var reader = new StreamReader(Asset.Get("a.txt")))
                Assert.Equal("asset", reader.ReadToEnd());
        }
    }
}
