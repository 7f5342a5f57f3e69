/*
 * Extracts a zip archive into a directory with SharpZipLib's FastZip.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace Exams.Packaging
{
    public static class ZipUtility
    {
        public static void Extract (string zip, string directory)
        {
            var f = new FastZip();
            f.ExtractZip(zip, directory, null);
        }
    }

}
