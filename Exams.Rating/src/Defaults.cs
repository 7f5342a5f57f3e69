/*
 * Keeps a persisted map from a rating ceiling to the id of the template chosen as default for that
 * ceiling, stored as one tab-separated "ceiling, id" line per entry. The constructor loads the
 * file once, and each Set updates the map and then rewrites the whole file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Exams.Rating
{
    class Defaults
    {
        public string       Path;

        public Dictionary<double, string> Defs = new Dictionary<double, string>();

        public Defaults(string path)
        {
            Path = path;
            Read();
        }

        private void Read()
        {
            // A missing file leaves the map empty; it is created on the first Set.
            if (!File.Exists(Path))
                return;

            using (StreamReader sr = new StreamReader(Path, Encoding.UTF8))
            {
                string line;
                while ((line=sr.ReadLine())!=null)
                {
                    string[] split = line.Split('\t');
                    if (split.Length > 1)
                    {
                        double n;
                        if (double.TryParse(split[0], out n))
                        {
                            // A later line with the same ceiling overwrites an earlier one, and
                            // fields after the second are ignored, so "10\tabc\tx" maps 10 to
                            // "abc".
                            Defs[n] = split[1].Trim();
                        }
                    }
                }
            }
        }

        public void Set(RatingTemplate template)
        {
            Defs[template.Ceiling] = template.Id;
            Save();
        }

        private void Save()
        {
            // Append is false, so the file is replaced with the current map on every save.
            using (StreamWriter sw = new StreamWriter(Path, false))
            {
                foreach (var kvp in Defs)
                {
                    sw.WriteLine(string.Format("{0}\t{1}", kvp.Key, kvp.Value));
                }
            }
        }
    }
}
