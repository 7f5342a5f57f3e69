/*
 * XML manifest for a report card package. The root element is Manifest, with For and Version
 * attributes, a ReportCard child giving the card's name, id, types and path, and an Application
 * child.
 */
using System;
using XmlSerializer = System.Xml.Serialization.XmlSerializer;
using XmlAttribute = System.Xml.Serialization.XmlAttributeAttribute;
using XmlRoot = System.Xml.Serialization.XmlRootAttribute;
using XmlIgnore = System.Xml.Serialization.XmlIgnoreAttribute;
using System.Xml;
using System.IO;
using Exams;
using static Exams.Env;

namespace Exams.Models
{
    [Serializable]
    [XmlRoot("Manifest")]
    public class ReportCardManifest
    {
        [XmlAttribute()]
        public string For { get; set; }

        /// <summary>
        /// Not serialized and writable only inside this assembly, so these two values come from
        /// code rather than from the XML.
        /// </summary>
        [XmlIgnore()]
        public string AbsolutePath { get; internal set; }

        [XmlIgnore()]
        public string Directory { get; internal set; }

        [XmlAttribute()]
        public string Version { get; set; }

        public ReportCardDefinition ReportCard { get; set; }

        public ApplicationDefinition Application { get; set; }
    }

    [Serializable]
    public class ReportCardDefinition
    {
        [XmlAttribute()]
        public string Name { get; set; }

        [XmlAttribute()]
        public string Id { get; set; }

        [XmlAttribute()]
        public string Types { get; set; }

        [XmlAttribute()]
        public string Path { get; set; }
    }
}
