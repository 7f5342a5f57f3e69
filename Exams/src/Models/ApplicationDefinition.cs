/*
 * Application reference carried inside the card manifests, with Id, Name, Min and Max written as
 * XML attributes rather than as child elements.
 */
using Exams.Packaging;
using System;
using System.Xml.Serialization;

namespace Exams.Models
{
    [Serializable]
    public class ApplicationDefinition
    {
        [XmlAttribute()]
        public string Id { get; set; }

        [XmlAttribute()]
        public string Name { get; set; }

        [XmlAttribute()]
        public string Min { get; set; }

        [XmlAttribute()]
        public string Max { get; set; }

    }
}
