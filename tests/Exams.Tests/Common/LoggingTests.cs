/*
 * Checks that D.Initialize creates the missing folders of a log path, and that D.Log then writes a
 * message and an exception into that file with their tags and the app's version.
 */
using System;
using System.IO;
using Xunit;

namespace Exams.Tests.Common
{
    public class LoggingTests
    {
        [Fact]
        public void Initialize_MakesTheMissingFolder_ThenMessagesAndExceptionsAreLogged()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "Logs", "Log.txt");
            var info = new AppInfo("app", "session-1", "1.2.3", "fr-fr", false);

            D.Initialize(path);
            D.Log(info, "tag-message", "hello");
            D.Log(info, "tag-exception", new InvalidOperationException("broken"));

            string text = File.ReadAllText(path);
            Assert.Contains("Tag: tag-message", text);
            Assert.Contains("MESSAGE: hello", text);
            // Contains is case-sensitive: a message entry is expected with Tag and MESSAGE, an
            // exception entry with lower-case tag and message.
            Assert.Contains("tag: tag-exception", text);
            Assert.Contains("message: broken", text);
            Assert.Contains("version: 1.2.3", text);
        }
    }
}
