/*
 * Small helpers for building XmlDocument nodes: creating elements with attributes or text, adding
 * attributes, and writing the XML declaration.
 */
using System.Xml;

namespace Exams
{
    public class XmlHelper
    {
        public static XmlNode Create(XmlDocument xd, string name)
        {
            return xd.CreateElement(name);
        }
        /// <summary>
        /// XmlDocument accepts the declaration only as its first child, so call this before
        /// appending the root.
        /// </summary>
        public static void Declare(XmlDocument doc)
        {
            var root = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(root);
        }

        public static void AddAttribute(XmlNode node, string name, string value)
        {
            var attr = node.OwnerDocument.CreateAttribute(name);
            attr.Value = value;
            node.Attributes.Append(attr);
        }

        /// <summary>
        /// Arguments alternate name and value, each converted with ToString, and an odd trailing
        /// item is ignored. Example: ("id", 5, "x") gives id="5". A single string after the name
        /// binds to the content overload instead.
        /// </summary>
        public static XmlNode Create(XmlDocument doc, string name, params object[] atr_value_pair)
        {
            var node = doc.CreateElement(name);
            for (int i = 0; i < atr_value_pair.Length - 1; i += 2)
            {
                var attr = node.OwnerDocument.CreateAttribute(atr_value_pair[i].ToString());
                attr.Value = atr_value_pair[i + 1].ToString();
                node.Attributes.Append(attr);
            }
            return node;
        }

        public static XmlNode Create(XmlDocument doc, string name, string content, bool isCdata = false)
        {
            var node = doc.CreateElement(name);
            if (!isCdata)
                node.InnerText = content;
            else
                node.AppendChild(doc.CreateCDataSection(content));
            return node;
        }
    }
}
