using Exams.Serialization;
using Xunit;

namespace Exams.Tests.Files
{
    /// <summary>
    /// The .xmdb header keeps its flags 17 and 63 on the bits files were always written with, and flag 0 too.
    /// </summary>
    public class HeaderTests
    {
        [Fact]
        public void The_header_flags_are_set_and_read_on_their_bits()
        {
            var header = Header.Get(new byte[8], 0);
            Assert.Equal(new byte[] { 0x01, 0, 0x80, 0, 0, 0, 0, 0x02 }, header.Flags);
            Assert.True(header.GetFlag(0) && header.GetFlag(17) && header.GetFlag(63));
            Assert.False(header.GetFlag(1) || header.GetFlag(16) || header.GetFlag(62));

            header.SetFlag(18);
            Assert.True(header.GetFlag(18) && header.GetFlag(17));
        }
    }
}
