/*
 * Holds the in-memory list of rating templates and turns a score and ceiling into a rating label.
 * Initialize must run first: it sets Directory, loads each file in the directory that yields a
 * template, records its path in filesMap, and reads the defaults file to mark IsDefault. Lookups
 * choose one default template for a ceiling, preferring document templates over device ones, then
 * take the label of the highest stop not above the score. Device templates are written to or
 * deleted from their files on Save, Add, Rename and Delete, while document templates live only in
 * Templates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Schema;

namespace Exams.Rating
{
    public class RatingService
    {
        /// <summary>
        /// Shared instance; Templates, filesMap and Def belong to it.
        /// </summary>
        public static RatingService Default { get; } = new RatingService();

        public List<RatingTemplate> Templates { get; set; } = new List<RatingTemplate>();

        /// <summary>
        /// Null until Initialize runs, and SetDefault depends on it.
        /// </summary>
        internal Defaults   Def;

        const string EXEMPTED_DEFAULT_RATING = "-";

        public void Initialize(string directory)
        {
            Directory = directory;

            string[] paths = System.IO.Directory.GetFiles(directory);

            foreach (string path in paths)
            {
                RatingTemplate template = RatingTemplateSerializer.Deserialize(path);
                if (template != null)
                {
                    filesMap.Add(template, path);
                    Templates.Add(template);
                }
            }

            Def = new Defaults(Path.Combine(directory, "defaults"));
            // A saved entry counts only when a loaded template matches both its ceiling and its
            // id; other entries are ignored.
            Def.Defs.ToList().ForEach(x =>
            {
                var temp = Templates.FirstOrDefault(y => y.Ceiling == x.Key && y.Id == x.Value);
                if (temp != null)
                {
                    temp.IsDefault = true;
                }
            });
        }

        public string Directory { get; private set; }

        public IEnumerable<RatingTemplate> GetAll()
        {
            return Templates;
        }

        public void SetDefault(RatingTemplate template)
        {
            // Every template with the same ceiling, from either source, loses IsDefault except the
            // one passed in, so at most one per ceiling stays marked.
            Templates.Where(x => x.Ceiling == template.Ceiling).ToList().ForEach(y =>
            {
                y.IsDefault = y == template;
            });
            Def.Set(template);
        }

        public string Get(double score, double ceiling)
        {
            // This overload always reads the labels of the first locale, index 0.
            RatingTemplate template = GetDefault(ceiling);

            if (template != null)
                return GetRating(template, score, 0);
            return null;
        }

        public RatingTemplate GetDefault(double ceiling)
        {
            // A document template for the ceiling wins even when a device template is marked
            // default.
            return getDefaultFromSource(RatingTemplateSource.Document, ceiling)
                ?? getDefaultFromSource(RatingTemplateSource.Device, ceiling);

        }
        private RatingTemplate getDefaultFromSource(int source, double ceiling)
        {
            // Ceilings are compared with exact double equality.
            var all = Templates.Where(x => x.Ceiling == ceiling && x.Source == source).ToArray();
            if (all.Any())
            {
                // A single candidate is returned even if it is not marked default.
                if (all.Length == 1)
                    return all.First();
                else if (all.Length == 2)
                {
                    if (!all.Any(x => x.IsDefault))
                    {
                        var sorted = all.OrderBy(x => x.Name.Length).ToArray();
                        // With two unmarked candidates whose longer name is the shorter name plus
                        // a "#" suffix, such as "Grades" and "Grades#2", the shorter one is
                        // chosen; otherwise only a marked template is returned, or null.
                        if (sorted[1].Name.Contains("#") && sorted[1].Name.Substring(0, sorted[1].Name.IndexOf("#")) == sorted[0].Name)
                            return sorted[0];
                    }
                }
                return all.FirstOrDefault(x => x.IsDefault);
            }
            return null;
        }

        public string Get(double score, double ceiling, string locale)
        {
            locale = locale.ToLower();
            RatingTemplate template = GetDefault(ceiling);
            if (template == null)
                return null;

            // IndexOf compares exactly, so only a stored locale already in lower case can match
            // the lowered argument.
            int localeIndex = template.Locales.ToList().IndexOf(locale);

            if (localeIndex < 0)
                return null;

            return GetRating(template, score, localeIndex);
        }

        public string Get(double score, double ceiling, int localeIndex)
        {
            RatingTemplate template = GetDefault(ceiling);
            if (template != null)
                return GetRating(template, score, localeIndex);
            return null;
        }

        private string GetRating(RatingTemplate template, double score, int localeIndex)
        {
            if (template == null)
                return null;

            if (double.IsNaN(score))
            {
                // A NaN score reads the stop keyed by NaN if there is one, since double.Equals
                // treats NaN as equal to itself; otherwise it gets the exempted marker.
                if (!template.Stops.ContainsKey(double.NaN))
                    return RatingTemplate.EXEMPTED;
                else
                    return template.Stops[double.NaN][localeIndex];
            }

            // The NaN stop is left out, and each remaining stop is reduced to its label for the
            // chosen locale and sorted ascending.
            Tuple<double, string>[] stops = (from ps in template.Stops.Where(x => !double.IsNaN(x.Key))
                                             select new Tuple<double, string>(ps.Key, ps.Value[localeIndex])).OrderBy(y => y.Item1).ToArray();

            if (stops.Length == 0)
                return null;

            if (score < stops[0].Item1)
                return null;

            if (score >= stops.Last().Item1)
                return stops.Last().Item2;

            // Finds the first stop above the score and returns the one before it; i - 1 is never
            // negative because the score is already at least the lowest stop. With stops 0 "F", 50
            // "C", 90 "A" and score 70, i = 2 gives "C".
            for (int i = 0; i < stops.Length; i++)
            {
                if (score < stops[i].Item1)
                    return stops[i - 1].Item2;
            }
            return null;
        }

        public void Save(RatingTemplate template)
        {
            string file;
            // filesMap is keyed by template reference, so a template that was loaded keeps its
            // original file and a new one gets Directory/Id.xml.
            if (filesMap.ContainsKey(template))
            {
                file = filesMap[template];
            }
            else
            {
                file = Path.Combine(Directory, template.Id + ".xml");
                filesMap.Add(template, file);
            }

            RatingTemplateSerializer.Serialize(template, file);
        }

        public bool Delete(RatingTemplate template)
        {
            // Returns true whenever it completes, whatever the template's source.
            if(template.Source == RatingTemplateSource.Device)
            {
                File.Delete(filesMap[template]);
                filesMap.Remove(template);
                Templates.Remove(template);
            }
            else if(template.Source == RatingTemplateSource.Document)
            {
                Templates.Remove(template);
            }
                return true;
        }

        public bool Add(RatingTemplate template)
        {
            Templates.Add(template);
            if(template.Source == RatingTemplateSource.Device)
            {
                Save(template);
            }
            return true;
        }

        internal bool Rename(RatingTemplate template, string name)
        {
            template.Name = name;
            if (template.Source == RatingTemplateSource.Device)
            {
                Save(template);
            }
            return true;
        }

        /// <summary>
        /// No file paths are recorded for these templates.
        /// </summary>
        public void LoadDocument(IEnumerable<RatingTemplate> templates)
        {
            Templates.AddRange(templates);
        }

        public RatingTemplate Deserialize(string path, bool adapt = false)
        {
            // Delegates to the serializer, which returns null for a missing or unreadable file.
            return RatingTemplateSerializer.Deserialize(path);
        }

        /// <summary>
        /// Maps each loaded or saved template, by reference, to its file path.
        /// </summary>
        Dictionary<RatingTemplate, string>      filesMap = new Dictionary<RatingTemplate, string>();
    }
}
