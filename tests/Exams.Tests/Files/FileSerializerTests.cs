using System.IO;
using Exams.Serialization;
using Xunit;

namespace Exams.Tests.Files
{
    /// <summary>
    /// Opening a file that is no .xmdb gives a failed result with its reason, which the program shows in place of the document.
    /// </summary>
    public class FileSerializerTests
    {
        [Theory]
        [InlineData(0, DeserializationResult.FailReasons.EmptyFile)]
        [InlineData(999, DeserializationResult.FailReasons.InvalidFile)]     // too short to be a document
        [InlineData(4096, DeserializationResult.FailReasons.InvalidFile)]    // neither the .xmdb nor the old zip signature
        public void AFileThatIsNoDocument_FailsWithItsReason(int length, DeserializationResult.FailReasons reason)
        {
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, new byte[length]);

            var result = FileSerializer.Deserialize(path, true);

            Assert.False(result.IsSuccess);
            Assert.Equal(reason, result.FailReason);
            Assert.False(string.IsNullOrEmpty(result.GetMessage()));
        }
    }
}
