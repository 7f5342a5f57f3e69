/*
 * Reads and writes a rating template as version 2.0 XML. Write puts Version, Id, comma-joined
 * Locales, Name and invariant Ceiling on the root, declares one namespace per locale, then adds a
 * Stops element with one Stop per threshold: a Value attribute, an unqualified Description for the
 * first locale and a namespaced Description for each further locale. Read reverses this, building
 * the template in the stream constructor. Each instance serves one operation, and exceptions in
 * the public entry points are caught and passed to D.Log.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace Exams.Rating
{
    class RatingTemplateSerializer
    {
        string Path;
        RatingTemplate Template;
        Stream Stream;
        RatingTemplateSerializer(RatingTemplate template)
        {
            Template = template;
        }

        /// <summary>
        /// Appends the locale to a fixed base namespace, so each locale gets its own namespace for
        /// its Description attributes.
        /// </summary>
        string getNs(string locale)
        {
            return "https://schemas.vendor.example/2022/localization/"+locale;
        }
        public static void Serialize(RatingTemplate template, string path)
        {
            // A failure is caught here, so the caller is not told that nothing was written.
            try
            {
            new RatingTemplateSerializer(template) { Path = path }.Write();
            }
            catch (Exception ex)
            {
                D.Log(default(AppInfo), "RatingTemplateSerializer.Serialize", ex);
            }
        }

        private void Write()
        {
            XmlDocument xDoc = new XmlDocument();

            _addDeclaration(xDoc);
            XmlElement root = xDoc.CreateElement("RatingTemplate");
            xDoc.AppendChild(root);

            _setAttribute(root, "Version", "2.0");

            _setAttribute(root, "Id", Template.Id);

            _setAttribute(root, "Locales", string.Join(",", Template.Locales.ToArray()));

            _setAttribute(root, "Name", Template.Name);

            // Invariant culture keeps "." as the decimal separator whatever the machine's culture,
            // matching the invariant parse in GetAttribute.
            _setAttribute(root, "Ceiling", Template.Ceiling.ToString(System.Globalization.CultureInfo.InvariantCulture));

            foreach (string loc in Template.Locales)
            {
                // Empty locales and the exempted marker get no namespace declaration.
                if (!string.IsNullOrEmpty(loc) && loc!=RatingTemplate.EXEMPTED)
                    _addLocaleNs(root, loc);
            }

            _addStops(root);

            xDoc.Save(Path);

        }

        private void _addStops(XmlElement root)
        {
            XmlElement stops = root.OwnerDocument.CreateElement("Stops");

            // Stops are written in ascending key order, and Value is appended first, which Read
            // relies on when it checks the first attribute.
            foreach (var kvp in Template.Stops.OrderBy(x => x.Key))
            {
                XmlElement stop = root.OwnerDocument.CreateElement("Stop");   //child element

                XmlAttribute xAtt = root.OwnerDocument.CreateAttribute("Value"); //Value attribute
                xAtt.Value = kvp.Key.ToString(System.Globalization.CultureInfo.InvariantCulture);
                stop.Attributes.Append(xAtt);

                for (int i = 0; i < Template.Locales.Count(); i++)
                {
                    XmlAttribute stopAtt;
                    // Index 0 gets a plain Description, and each later locale gets one with its
                    // locale as prefix and getNs(locale) as namespace.
                    if (i == 0)
                    {
                        stopAtt = root.OwnerDocument.CreateAttribute("Description");
                    }
                    else
                    {
                        stopAtt = root.OwnerDocument.CreateAttribute(Template.Locales.ElementAt(i), "Description", getNs(Template.Locales.ElementAt(i)));
                    }

                    // A null label is written as an empty string.
                    stopAtt.Value = kvp.Value[i] == null ? string.Empty : kvp.Value[i];
                    stop.Attributes.Append(stopAtt);
                }
                stops.AppendChild(stop);
            }
            root.AppendChild(stops);
        }

        void _addDeclaration(XmlDocument xd)
        {
            XmlDeclaration xmlDeclaration = xd.CreateXmlDeclaration("1.0", "utf-8", null);
            xd.AppendChild(xmlDeclaration);
        }

        void _addLocaleNs(XmlElement root, string locale)
        {
            XmlAttribute att = root.OwnerDocument.CreateAttribute("xmlns:" + locale);
            att.Value = getNs(locale);
            root.Attributes.Append(att);
        }

        XmlElement _appendChild(XmlNode parent, string nodeName)
        {
            XmlElement child = parent.OwnerDocument.CreateElement(nodeName);
            parent.AppendChild(child);
            return child;
        }

        void _setAttribute(XmlElement element, string attributeName, string attributeValue)
        {
            XmlAttribute attr = element.OwnerDocument.CreateAttribute(attributeName);
            attr.Value = attributeValue;
            element.Attributes.Append(attr);
        }

        //---------------------------DESERIALIZATION
        public static RatingTemplate DeserializeV1_1(string filename)
        {
            // The file is opened outside the try, so a missing file throws to the caller, while a
            // parse failure returns null.
            using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {

                try
                {
                    return Deserialize(fs);
                }
                catch (Exception ex)
                {
                    D.Log(default(AppInfo), "RatingTemplateSerializer.DeserializeV1_1", ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Reading happens inside the constructor, and Template stays null when the version check
        /// fails.
        /// </summary>
        private RatingTemplateSerializer(Stream stream)
        {
            Stream = stream;
            Read();
        }

        public static RatingTemplate Deserialize(Stream stream)
        {
            return new RatingTemplateSerializer(stream).Template;
        }

        public static RatingTemplate Deserialize(string path)
        {
            if (!File.Exists(path))
                return null;
            
            try
            {
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    return new RatingTemplateSerializer(fs).Template;
                }
            }
            catch (Exception ex)
            {
                D.Log(default(AppInfo), "RatingTemplateSerializer.Desierialize(string)", ex);
            }
            return null;
        }

        private void Read()
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, no external DTDs or entities are fetched while loading.
            doc.XmlResolver = null;
            doc.Load(Stream);
            XmlElement root = doc.DocumentElement;

            double version = GetAttribute(root, "Version", 0d);

            // A missing or unparseable Version reads as 0, so older files produce no template and
            // Deserialize returns null.
            if (version < 2d)
                return;

            string name = root.GetAttribute("Name");
            string id = root.GetAttribute("Id");
            // A missing Locales attribute splits to a single empty locale, giving one label
            // column.
            string[] locales = GetAttribute(root, "Locales", string.Empty).Split(',');

            double ceil = GetAttribute(root, "Ceiling", 1d);

            // Assumes Stops is the root's first child, as Write produces it.
            XmlNode stops = root.ChildNodes[0];

            Template = new RatingTemplate(id, name, ceil, locales);
            foreach (XmlElement st in stops)
            {
                double stop;
                // Compares the first attribute, which is Value in written files, with the exempted
                // marker.
                if (st.Attributes[0].Value == RatingTemplate.EXEMPTED) 
                    stop = double.NaN;
                else 
                    stop = GetAttribute(st, "Value", 0d);
                
                // A repeated stop value makes Add throw, and Deserialize(string) then returns
                // null.
                Template.Stops.Add(stop, new string[locales.Count()]);
                Template.Stops[stop][0] = GetAttribute(st, "Description", string.Empty);
                for (int i = 1; i < locales.Count(); i++)
                {
                    // Reads each further locale's label by local name and locale namespace; a
                    // missing attribute makes the whole read fail.
                    Template.Stops[stop][i] = st.Attributes["Description", getNs(locales[i])].Value;
                }
            }
        }

        /// <summary>
        /// Returns def when the attribute is absent, fails to parse, or T is not double, int,
        /// string or bool; numbers parse with NumberStyles.Any and invariant culture, so "2.0"
        /// gives 2.
        /// </summary>
        T GetAttribute<T>(XmlElement element, string name, T def)
        {
            var c = CultureInfo.InvariantCulture;
            if (element.Attributes[name] == null)
                return def;
           var val = element.GetAttribute(name);
            if (typeof(T)==typeof(double))
            {
                if(double.TryParse(val, System.Globalization.NumberStyles.Any, c, out var dval))
                    return (T)(object)dval;
                return def;
            }
            if (typeof(T)== typeof(int))
            {
                if (int.TryParse(val, System.Globalization.NumberStyles.Any, c, out var ival))
                    return (T)(object)ival;
                return def;
            }
            if (typeof(T) == typeof(string))
                return (T)(object)val;

            if (typeof(T) == typeof(bool))
            {
                if (bool.TryParse(val, out var bval))
                    return (T)(object)bval;
                return def;
            }
            return def;
        }

        /// <summary>
        /// Unlike the by-name overload, numbers here parse with the current culture and default
        /// styles.
        /// </summary>
        T GetAttribute<T>(XmlElement element, int index, T def)
        {
            if (element.Attributes[index] == null)
                return def;
            var val = element.Attributes[index].Value;
            if (typeof(T) == typeof(double))
            {
                if (double.TryParse(val, out var dval))
                    return (T)(object)dval;
                return def;
            }
            if (typeof(T) == typeof(int))
            {
                if (int.TryParse(val, out var ival))
                    return (T)(object)ival;
                return def;
            }
            if (typeof(T) == typeof(string))
                return (T)(object)val;

            if (typeof(T) == typeof(bool))
            {
                if (bool.TryParse(val, out var bval))
                    return (T)(object)bval;
                return def;
            }
            return def;
        }

        internal static RatingTemplate AddFromFile(string path)
        {
            return Deserialize(path); 
        }
    }
}
