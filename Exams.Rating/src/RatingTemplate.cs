/*
 * A named rating scale for one ceiling: Stops maps threshold values to one label per locale, in
 * the order of Locales. Get returns the label of the highest stop not above a value, picking the
 * locale by index or by language code.
 */
using System.Collections.Generic;
using System.Linq;

namespace Exams.Rating
{
    public class RatingTemplate
    {
        public const string EXEMPTED = "-";

        /// <summary>
        /// Generates a new GUID in "D" format as the id.
        /// </summary>
        public RatingTemplate(string name, double ceiling, IEnumerable<string> locales) : this(System.Guid.NewGuid().ToString("D"), name, ceiling, locales)
        {
        }
        /// <summary>
        /// stops
        /// value -> [locale]
        /// </summary>
        public Dictionary<double, string[]> Stops { get; } = new Dictionary<double, string[]>();

        public int Source { get; set; } = RatingTemplateSource.Device;

        public RatingTemplate(string id, string name, double ceiling, IEnumerable<string> locales)
        {
            Id = id;
            Name = name;
            Ceiling = ceiling;
            Locales = locales;

            Stops = new Dictionary<double, string[]>();
        }

        public IEnumerable<string> Locales { get; }

        public string Id { get; }

        public bool IsLocalized { get { return Locales.Count() > 1; } }

        public int Version { get; private set; }
        public string Name { get; set; }
        public double Ceiling { get; set; }

        /// <summary>
        /// Set by the rating service from the saved defaults or by SetDefault.
        /// </summary>
        public bool IsDefault { get; internal set; }

        public string Get(double value)
        {
            return Get(value, 0);
        }

        public string Get(double value, string language)
        {
            int index = getLanguageIndex(language);
            if (index < 0)
                return null;
            return Get(value, index);
        }

        /// <summary>
        /// Each call copies and sorts the stops. With stops 0, 50 and 90 and value 50, the loop
        /// stops at i = 1 because 50 &lt;= 50 &lt; 90, and it returns the label at 50.
        /// </summary>
        public string Get(double value, int localeIndex)
        {
            if (Stops.Count == 0)
                return null;

            var stops = Stops.Select(x => x).OrderBy(x => x.Key).ToList();

            if (value < stops[0].Key)
                return null;

            if (value >= stops.Last().Key)
                return stops.Last().Value[localeIndex];

            for (int i = 0; i < stops.Count - 1; i++)
            {
                if (stops[i].Key <= value)
                {
                    if (stops[i + 1].Key > value)
                        return stops[i].Value[localeIndex];
                }
            }
            return null;
        }

        private int getLanguageIndex(string language)
        {
            // Only the part before the first "-" is compared, case-insensitively, so "en-GB"
            // matches a stored "EN-us"; the first such locale gives the index.
            string languageCode = language.Split('-')[0];
            string locale = Locales.FirstOrDefault(x => string.Compare(x.Split('-')[0], languageCode, true) == 0);

            if (locale == null)
                return -1;

            return Locales.ToList().IndexOf(locale);
        }

        public string Description { get; set; }
    }
}
