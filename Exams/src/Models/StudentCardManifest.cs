/*
 * XML manifest for a student card package, laid out like the report card manifest: a root Manifest
 * element with For and Version attributes, a StudentCard child and an Application child.
 */
using System;
using System.Xml.Serialization;

namespace Exams.Models
{
    [Serializable]
    [XmlRoot("Manifest")]
    public class StudentCardManifest
    {
        [XmlAttribute()]
        public string For { get; set; }

        /// <summary>
        /// Not serialized and writable only inside this assembly, so these values come from code
        /// rather than from the XML.
        /// </summary>
        [XmlIgnore()]
        public string AbsolutePath { get; internal set; }

        [XmlIgnore()]
        public string Directory { get; internal set; }

        [XmlAttribute()]
        public string Version { get; set; }

        public StudentCardDefinition StudentCard { get; set; }

        public ApplicationDefinition Application { get; set; }
      
    }

    [Serializable]
    public class StudentCardDefinition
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
