/*
 * Models an XML element as a tree node with a name, an optional uid, child nodes, and
 * attribute-style properties stored as strings keyed by attribute name and then by namespace URI,
 * with an empty string for no namespace. Parse loads XML into such a tree, and Serialize writes a
 * tree back out through XmlDocument, using a table of namespace URIs to prefixes for namespaced
 * properties. Typed SetProperty overloads format values with the invariant culture, and
 * GetProperty parses them back by target type, returning a fallback when a value is missing or
 * unparsable. SelectNodes and SelectOne find children by slash-separated name paths.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace Exams.Serialization
{
    internal class Node
    {
        /// <summary>
        /// When set, AppendNormal only accepts children with this name and throws for any other.
        /// </summary>
        private string _listName;
        /// <summary>
        /// The outer key is the attribute name and the inner key the namespace URI, or an empty
        /// string when there is none, so one name can hold one value per namespace.
        /// </summary>
        Dictionary<string, Dictionary<string, string>>
                       properties = new Dictionary<string, Dictionary<string,string>>();
        /// <summary>
        /// The uid attribute is kept in Uid rather than in properties: SetProperty ignores that
        /// name, and readAttributes diverts the unnamespaced one to Uid.
        /// </summary>
        public static string UidAttributeName = "uid";
        private static CultureInfo Invariant = CultureInfo.InvariantCulture;

        public Dictionary<string, string> Namespaces { get; } =
                              new Dictionary<string, string>();

        List<Node> _children { get; } = new List<Node>();

        public Node(string name)
        {
            Name  = name;
        }
        public Node(string name, string uid)
        {
            Name = name;
            Uid = uid;
        }
        public Node(string name, string listName, string uid)
        {
            Name     = name;
            _listName = listName;
            Uid      = uid;
        }
        /// <summary>
        /// Builds the whole subtree recursively from a parsed element; only element children are
        /// kept, so text and comment nodes are dropped. Namespace is set only by this constructor.
        /// </summary>
        private Node(XmlElement element)
        {
            Name = element.Name;
            Namespace = element.NamespaceURI;
            readAttributes(element);
            foreach (XmlElement child in element.ChildNodes.OfType<XmlElement>())
            {
                if(child != null)
                    _children.Add(new Node(child));
            }
        }

        public Node AppendNormal(string name, string uid)
        {
            if (_listName != null && name != _listName)
            {
                throw new InvalidOperationException
                    ("Impossible to append this node to List of `" +
                                                      _listName  + "`");
            }
            var node = new Node(name, uid);
            _children.Add(node);
            return node;
        }

        public Node AppendNormal(string name)
        {
            return AppendNormal(name, null);
        }

        /// <summary>
        /// Writes node with all children to a stream
        /// </summary>
        /// <param name="stream">Stream to write to</param>
        /// <param name="node">Node to serialize to stream</param>
        /// <param name="table">Namespace table</param>
        public static void Serialize(Stream stream, Node node, Dictionary<string, string> table)
        {
            var doc = new XmlDocument();
            var xmlDecl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
            doc.AppendChild(xmlDecl);
                       
            var root = _serialize(doc, node, table);
            // The table maps namespace URI to prefix, and each entry becomes an xmlns:prefix
            // declaration on the root element, so prefixed attributes below it resolve.
            if (table != null)
            {
                foreach (var entry in table)
                {
                    root.SetAttribute("xmlns:" + entry.Value, entry.Key);
                }
            }
            doc.AppendChild(root);
            doc.Save(stream);
        }
        static XmlElement _serialize(XmlDocument doc, Node node, Dictionary<string, string> table)
        {
            // The element is created from Name alone, and child elements are appended in Children
            // order, recursing through the whole subtree.
            var element = doc.CreateElement(node.Name);
            _writeAttributes(element, node, table);
            foreach(var child in node.Children)
            {
                element.AppendChild(_serialize(doc, child, table));
            }
            return element;
        }
        static void _writeAttributes(XmlElement element, Node node, Dictionary<string, string> table)
        {
            // An empty or null Uid writes no uid attribute, so the node reads back with a null
            // Uid.
            if (!string.IsNullOrEmpty(node.Uid))
            {
                appendAttr(element, UidAttributeName, node.Uid, null, null);
            }
            foreach (var name in node.properties.Keys)
            {
                foreach (var attr in node.properties[name])
                {
                    appendAttr(element, name, attr.Value, attr.Key, table);
                }
            }
        }
        static void appendAttr(XmlElement element, string name, string value, string @namespace, Dictionary<string, string> namespaceTable)
        {
            XmlAttribute attr;
            // Properties without a namespace become plain attributes; namespaced ones take their
            // prefix from the table, so a namespaced property needs its URI in the table or the
            // lookup throws.
            if (string.IsNullOrEmpty(@namespace))
            {
                attr = element.OwnerDocument.CreateAttribute(name);
            }
            else
            {
                attr = element.OwnerDocument.CreateAttribute(namespaceTable[@namespace], name, @namespace);
            }
            attr.Value = value;
            element.Attributes.Append(attr);
        }

        public string Name { get; }

        public string Namespace { get; }

        public string Uid { get; set; }

        /// <summary>
        /// Setting property with its @value and namespace
        /// </summary>
        /// <param name="name">Name of attribute to be set</param>
        /// <param name="value">Value of attribute</param>
        /// <param name="namespace">Namespace</param>
        public void SetProperty(string name, string value, string @namespace = null)
        {
            // A uid name is silently skipped and a null value is ignored by addProperty, so
            // neither call changes the stored properties; passing null does not clear an existing
            // value.
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }
            if (name != UidAttributeName)
            {
                addProperty(name, value, @namespace);
            }
        }
        //Methods to simplify using.
        public void SetProperty(string name, double value, string @namespace = null)
        {
            SetProperty(name, value.ToString(Invariant), @namespace);
        }
        public void SetProperty(string name, float value, string @namespace = null)
        {
            SetProperty(name, value.ToString(Invariant), @namespace);
        }
        public void SetProperty(string name, int value, string @namespace = null)
        {
            SetProperty(name, value.ToString(Invariant), @namespace);
        }
        public void SetProperty(string name, long value, string @namespace = null)
        {
            SetProperty(name, value.ToString(Invariant), @namespace);
        }
        public void SetProperty(string name, bool value, string @namespace = null)
        {
            // Booleans are stored as 1 or 0, which the bool branch of GetProperty reads back with
            // non-zero meaning true.
            SetProperty(name, value ? 1 : 0, @namespace);
        }
        public void SetProperty(string name, DateTime value, DateTimeSerializationKind kind, string @namespace = null)
        {
            switch (kind)
            {
                // Written as year-month-day, with a single-digit month or day padded to two digits
                // and the year padded to four, matching the yyyy-MM-dd pattern that GetProperty
                // accepts.
                case DateTimeSerializationKind.Date:
                    var day = value.Day.ToString(Invariant).PadLeft(2, '0');
                    var month = value.Month.ToString(Invariant).PadLeft(2, '0');
                    var year = value.Year.ToString(Invariant).PadLeft(4, '0');
                    SetProperty(name, year + "-" + month + "-" + day, @namespace);
                    break;
                case DateTimeSerializationKind.Time:
                    // The O round-trip format keeps the full date, time and kind; any other kind
                    // value writes nothing.
                    SetProperty(name, value.ToString("O"), @namespace);
                    break;
            }
        }

        /// <summary>
        /// Returns null when either the name or the namespace entry is absent; a null namespace is
        /// looked up under the empty-string key.
        /// </summary>
        string getStringValue(string name, string @namespace)
        {
            if (!properties.ContainsKey(name))
            {
                return null;
            }
            if (!properties[name].ContainsKey(@namespace ?? string.Empty))
            {
                return null;
            }
            return properties[name][@namespace ?? string.Empty];
        }

        /// <summary>
        /// Multi-purpose method for getting property's value.
        /// </summary>
        /// <typeparam name="T">Type, which should return.</typeparam>
        /// <param name="name">Name</param>
        /// <param name="fallback">If property doesn't exists return this value.</param>
        /// <param name="namespace">Namespace or null</param>
        /// <returns>Value of property</returns>
        public T GetProperty<T>(string name, T fallback, string @namespace) where T : IConvertible
        {
            // A missing value returns the fallback before the type is examined, so even an
            // unsupported T only throws when the property exists.
            if (getStringValue(name, @namespace) == null)
                return fallback;
            if (typeof(T) == typeof(string))
            {
                IConvertible conv = getStringValue(name, @namespace);
                return (T)(conv ?? fallback);
            }
            else if(typeof(T) == typeof(int))
            {
                int x;
                // NumberStyles.Any accepts signs, surrounding spaces and thousands separators, so
                // with the invariant culture "1,000" parses to 1000; unparsable text gives the
                // fallback.
                if(int.TryParse(getStringValue(name, @namespace),
                    NumberStyles.Any, CultureInfo.InvariantCulture, out x))
                {
                    return (T)(object)x;
                }
                return fallback;
            }
            else if (typeof(T) == typeof(long))
            {
                var value = getStringValue(name, @namespace);
                if (value == null)
                    return fallback;
                long x;
                if (long.TryParse(value,
                    NumberStyles.Any, CultureInfo.CurrentCulture, out x))
                {
                    return (T)(object)x;
                }
                return fallback;
            }
            else if (typeof(T) == typeof(float))
            {
                var value = getStringValue(name, @namespace);
                T result;
                // float.Parse throws on text it cannot read, and the catch turns that into the
                // fallback.
                try
                {
                    result = (T)(object) float.Parse(value,
                                              CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    result = fallback;
                }

                return result;
            }
            else if (typeof(T) == typeof(double))
            {
                var value = getStringValue(name, @namespace);
                if (value == null)
                    return fallback;
                double x;
                if (double.TryParse(value,
                        NumberStyles.Any, CultureInfo.InvariantCulture, out x))
                {
                    return (T)(object) x;
                }
                return fallback;
            }
            else if (typeof(T) == typeof(DateTime))
            {
                DateTime x = new DateTime();
                // Tries the round-trip format written by the Time kind first, then the date-only
                // format written by the Date kind.
                if (DateTime.TryParseExact(getStringValue(name, @namespace), "O",
                    CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out x))
                    return (T)(object)x;
                else if (DateTime.TryParseExact(getStringValue(name, @namespace), "yyyy-MM-dd",
                     CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out x))
                    return (T)(object)x;
                return fallback;
            }
            else if (typeof(T) == typeof(bool))
            {
                var value = getStringValue(name, @namespace);

                if (string.IsNullOrEmpty(value))
                    return fallback;

                int i;
                // Any integer parses, so 1 from SetProperty and also values like 2 give true, and
                // 0 gives false; otherwise true and false are matched case-insensitively, and
                // other text gives the fallback.
                if (int.TryParse(value, out i))
                    return (T)(object)(i != 0);

                if (value.ToLower() == "true")
                    return (T)(object)true;

                if (value.ToLower() == "false")
                    return (T)(object)false;

                return fallback;
            }
            else
            {
                throw new InvalidOperationException($"Type {typeof(T)} not supported");
            }
        }
        public T GetProperty<T>(string name, T fallback) where T : IConvertible
        {
            return GetProperty(name, fallback, null);
        }
        public T GetProperty<T>(string name) where T : IConvertible
        {
            // default(T) is the fallback, so a missing property gives 0 for numbers, false for
            // bool and null for string.
            return GetProperty(name, default(T), null);
        }

        internal static Node Parse(Stream stream)
        {
            var doc = new XmlDocument();
            // With no resolver, external resources referenced by the document, such as a DTD, are
            // not fetched while loading.
            doc.XmlResolver = null;
            doc.Load(stream);
            return new Node(doc.DocumentElement);
        }
        internal static Node Parse(string path)
        {
            // Other processes may read but not write the file while it is parsed, and the stream
            // is closed once the tree is built.
            using (var stream = new
                FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return Parse(stream);
            }
        }

        private void addProperty(string name, string value, string @namespace = null)
        {
            if (value == null)
            {
                return;
            }
            // A new name gets an empty inner map, and the call recurses once to take the storing
            // branch; later calls with the same name and namespace overwrite the value.
            if (!properties.ContainsKey(name))
            {
                properties.Add(name, new Dictionary<string, string>());
                addProperty(name, value, @namespace);
            }
            else
            {
                properties[name][@namespace ?? string.Empty] = value;
            }
        }

        private void readAttributes(XmlElement element)
        {
            foreach (XmlAttribute attr in element.Attributes)
            {
                // Only an unnamespaced uid becomes Uid; other attributes, including namespace
                // declarations, are stored under their local name and namespace URI.
                if (attr.Name == UidAttributeName && string.IsNullOrEmpty(attr.NamespaceURI))
                {
                    Uid = attr.Value;
                }
                else
                {
                    addProperty(attr.LocalName, attr.Value, attr.NamespaceURI);
                }
            }
        }
        /// <summary>
        /// Check the existing of property. 
        /// </summary>
        public bool HasProperty(string name, string @namespace = null)
        {
            // Uses the same two-level lookup as getStringValue, so a property exists only for the
            // exact name and namespace pair, with a null namespace treated the same as an empty
            // one.
            if (!properties.ContainsKey(name))
            {
                return false;
            }
            if (!properties[name].ContainsKey(@namespace ?? string.Empty))
            {
                return false;
            }
            return true;
        }

        public IReadOnlyList<Node> Children => _children;
        

        public IEnumerable<Node> SelectNodes(string path)
        {
            // A name with no slash matches only direct children, evaluated lazily.
            if (!path.Contains("/"))
            {
                return Children.Where(x => x.Name == path);
            }
            // For a/b/c the walk follows the first child named a, then its first child named b,
            // and returns every child of that node named c; any missing step gives an empty list.
            var chunks = path.Split('/');
            var selectedChunks = chunks.Take(chunks.Length - 1);
            Node last = this;
            foreach (var chunk in selectedChunks)
            {
                if (last == null)
                {
                    break;
                }
                last = last.Children.FirstOrDefault(x => x.Name == chunk);
            }
            if (last != null)
            {
                return last.Children.Where(x => x.Name == chunks.Last()).ToList();
            }
            return new List<Node>();
        }

        /// <summary>
        /// Returns the first match of SelectNodes, or null when there is none.
        /// </summary>
        public Node SelectOne(string path)
        {
            return SelectNodes(path).FirstOrDefault();
        }
    }
}
