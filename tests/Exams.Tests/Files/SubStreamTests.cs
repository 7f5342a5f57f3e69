/*
 * One test builds a package in memory, puts it behind a 56-byte header of zeros and 100 trailing
 * zero bytes, and opens it through a SubStream bounded to the package. The other test checks Seek
 * from each origin against a window of bytes 10 to 20 in a 30-byte stream.
 */
using System;
using System.IO;
using System.IO.Packaging;
using Xunit;

namespace Exams.Tests.Files
{
    /// <summary>
    /// Opening a .xmdb file reads the package behind its 56-byte header through Exams.SubStream (internal).
    /// </summary>
    public class SubStreamTests
    {
        static readonly Uri PartUri = new Uri("/document/Document.xml", UriKind.Relative);

        [Fact]
        public void The_package_after_the_header_opens_through_the_substream()
        {
            var zip = new MemoryStream();
            using (var package = Package.Open(zip, FileMode.Create))
            using (var part = package.CreatePart(PartUri, "application/xml").GetStream())
                part.Write(new byte[] { (byte)'<', (byte)'a', (byte)'/', (byte)'>' }, 0, 4);

            var file = new MemoryStream();
            file.Write(new byte[56], 0, 56);
            zip.WriteTo(file);
            // Bytes after the content are not the package's: the reader looks for the zip's end from the end.
            file.Write(new byte[100], 0, 100);

            // The third argument is the end position in the outer stream, not a length. 56 plus
            // the package length ends the window where the package ends.
            var sub = new SubStream(file, 56, 56 + (int)zip.Length);
            using (var package = Package.Open(sub, FileMode.Open, FileAccess.Read))
            using (var reader = new StreamReader(package.GetPart(PartUri).GetStream()))
                Assert.Equal("<a/>", reader.ReadToEnd());
        }

        [Theory]
        [InlineData(SeekOrigin.Begin, 3, 3)]
        [InlineData(SeekOrigin.Current, 2, 7)]
        [InlineData(SeekOrigin.End, -4, 6)]
        public void Seeking_counts_from_the_start_of_the_content(SeekOrigin origin, long offset, long expected)
        {
            var file = new MemoryStream(new byte[30]);
            // The window from 10 to 20 holds 10 bytes, and position 5 in it is outer position 15.
            var sub = new SubStream(file, 10, 20);
            sub.Position = 5;

            // From position 5, Begin 3 gives 3, Current 2 gives 7, and End -4 gives 10 minus 4,
            // which is 6. A read of 30 then returns only what is left in the window, for example 4
            // bytes at position 6.
            Assert.Equal(expected, sub.Seek(offset, origin));
            Assert.Equal(10 + expected, file.Position);
            Assert.Equal(10 - expected, sub.Read(new byte[30], 0, 30));
        }
    }
}
