/*
 * Each test gives a RatingService a new temporary folder and adds templates built by Template.
 * Reloading the folder with a new service checks what was written. A template has three stops,
 * each with one label per locale. Get maps a score and a ceiling to a label of that ceiling's
 * default template. Further tests cover choosing a default among two templates and deleting a
 * template.
 */
using System;
using System.IO;
using System.Linq;
using Exams.Rating;
using Xunit;

namespace Exams.Tests.Rating
{
    public class RatingServiceTests
    {
        static string NewFolder()
        {
            // A fresh Guid gives each test its own folder, so templates from one test never show
            // up in another.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        static RatingTemplate Template(string name, double ceiling)
        {
            // The order of the locales fixes the label index: 0 is "fr" and 1 is "ar". Each stop's
            // array follows that order.
            var t = new RatingTemplate(name, ceiling, new[] { "fr", "ar" });
            // Stops are keyed by the lowest score they cover.
            t.Stops[0] = new[] { "Faible", "ضعيف" };
            t.Stops[10] = new[] { "Passable", "مقبول" };
            t.Stops[16] = new[] { "Très bien", "حسن جدا" };
            return t;
        }

        static RatingService Load(string dir)
        {
            var service = new RatingService();
            service.Initialize(dir);
            return service;
        }

        [Fact]
        public void AddedTemplate_IsSavedAsIdXml_AndReadsBack()
        {
            string dir = NewFolder();
            var service = Load(dir);
            var template = Template("Standard", 20);

            service.Add(template);

            // The template is stored in the folder as its Id followed by .xml.
            string file = Path.Combine(dir, template.Id + ".xml");
            Assert.True(File.Exists(file));
            var read = service.Deserialize(file);
            Assert.Equal("Standard", read.Name);
            Assert.Equal(20, read.Ceiling);
            Assert.Equal(new[] { "fr", "ar" }, read.Locales);
            Assert.Equal(new double[] { 0, 10, 16 }, read.Stops.Keys.OrderBy(x => x));
            Assert.Equal("حسن جدا", read.Stops[16][1]);
        }

        [Theory]
        [InlineData(-1, null)]          // below the first stop
        [InlineData(0, "Faible")]       // on a stop: each stop is a lower bound
        [InlineData(12.5, "Passable")]  // between stops
        [InlineData(16, "Très bien")]   // on the last stop
        [InlineData(20, "Très bien")]
        [InlineData(double.NaN, "-")]   // absent or exempted
        public void Initialize_LoadsTheFolder_AndGetGivesTheMentionOfTheDefault(double score, string mention)
        {
            string dir = NewFolder();
            // The template is added through one service and read through a new Load, so Initialize
            // must read the folder's files.
            Load(dir).Add(Template("Standard", 20));

            var service = Load(dir);

            Assert.Single(service.GetAll());
            Assert.Equal(mention, service.Get(score, 20));
            // No template has ceiling 10, so no label is found.
            Assert.Null(service.Get(12, 10));
        }

        [Fact]
        public void SecondLanguage_ByIndexAndByLocale()
        {
            string dir = NewFolder();
            var service = Load(dir);
            service.Add(Template("Standard", 20));

            // Index 1 picks the second label of the stop at 10.
            Assert.Equal("مقبول", service.Get(11, 20, 1));
            Assert.Equal("-", service.Get(double.NaN, 20, 1));
            // Locale matching ignores case, so "AR" matches "ar". "en" is not listed and gives
            // null, and the region form "ar-DZ" falls back to its language.
            Assert.Equal("مقبول", service.Get(11, 20, "AR"));
            Assert.Equal("Passable", service.Get(11, 20, "fr"));
            Assert.Null(service.Get(11, 20, "en"));
            Assert.Equal("مقبول", service.GetDefault(20).Get(11, "ar-DZ"));
        }

        [Fact]
        public void TwoTemplatesForOneCeiling_DefaultIsKeptInTheFolder()
        {
            string dir = NewFolder();
            var service = Load(dir);
            var first = Template("Standard", 20);
            var second = Template("Strict", 20);
            second.Stops[10] = new[] { "Moyen", "متوسط" };
            service.Add(first);
            service.Add(second);

            // neither is the default and neither name derives from the other
            Assert.Null(service.GetDefault(20));

            // SetDefault is stored in the folder, which the reread below shows. Score 11 falls on
            // the stop at 10, whose label the second template replaced.
            service.SetDefault(second);
            Assert.Equal("Moyen", service.Get(11, 20));

            var reread = Load(dir);
            Assert.Equal(second.Id, reread.GetDefault(20).Id);
            Assert.Equal("Moyen", reread.Get(11, 20));
        }

        [Fact]
        public void TwoTemplatesForOneCeiling_ACopyNamedWithHashLeavesTheOriginalAsDefault()
        {
            string dir = NewFolder();
            var service = Load(dir);
            var original = Template("Standard", 20);
            service.Add(original);
            // A name with a hash after the original's name counts as a copy, so the same original
            // object stays the default.
            service.Add(Template("Standard#2", 20));

            Assert.Same(original, service.GetDefault(20));
        }

        [Fact]
        public void Delete_RemovesTheFileOfADeviceTemplate()
        {
            string dir = NewFolder();
            var service = Load(dir);
            var template = Template("Standard", 20);
            service.Add(template);

            // Delete removes the file, so a new load of the folder finds no template.
            service.Delete(template);

            Assert.False(File.Exists(Path.Combine(dir, template.Id + ".xml")));
            Assert.Empty(Load(dir).GetAll());
        }
    }
}
