/*
 * Writes a small Languages.xml next to the test assembly, calls the private static GetFontsize
 * through reflection for one language and size, and checks the numbers it returns.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Xunit;

namespace Exams.Tests.Sheets
{
    /// <summary>
    /// Font sizes read from Languages.xml for the user's language.
    /// </summary>
    public class InterfaceTests
    {
        [Fact]
        public void FontSizes_AreTheUsersLanguages()
        {
            // For a base n the sizes run n, n+1, n+2, n+3 from Small to ExtraLarge, so each
            // language gets different values.
            string sizes(int n) => $"<Small><Small>{n}</Small><Medium>{n + 1}</Medium><Large>{n + 2}</Large><ExtraLarge>{n + 3}</ExtraLarge></Small>";
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages.xml");
            // French gets base 10 and Arabic base 20, so reading the wrong language would give 10
            // and 13 instead of 20 and 23.
            File.WriteAllText(path, $"<Languages><Language id='fr-fr'>{sizes(10)}</Language><Language id='ar-sa'>{sizes(20)}</Language></Languages>");
            try
            {
                var get = typeof(Interface).GetMethod("GetFontsize", BindingFlags.NonPublic | BindingFlags.Static);
                var result = (IDictionary)get.Invoke(null, new object[] { "ar-sa", Fontsize.Small });

                Assert.Equal(20.0, result["Small"]);
                Assert.Equal(23.0, result["ExtraLarge"]);
            }
            finally
            {
                // Runs in finally so the written file is removed even when an assertion fails.
                File.Delete(path);
            }
        }
    }
}
