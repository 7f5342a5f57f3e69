/*
 * XML model of a file template, with a name in several languages and an optional thumbnail
 * embedded as a base64 data URI. After deserialization, Commit must be called to turn the
 * thumbnail text into ThumbnailSource, which the serializer ignores.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Media;

namespace Exams.Models
{
    [XmlRoot("FileTemplate")]
    public class FileTemplateV2
    {
        [XmlAttribute()]
        public bool Multilingual { get; set; }

        [XmlAttribute()]
        public string Id { get; set; }

        [XmlAttribute()]
        public string Name { get; set; }

        /// <summary>
        /// The localized names share the attribute name Name and differ only by XML namespace, so
        /// each language is a separate attribute on the same element.
        /// </summary>
        [XmlAttribute("Name", Namespace = "https://schemas.exams.com/2022/localization/fr-fr")]
        public string FrenchName { get; set; }

        [XmlAttribute("Name", Namespace = "https://schemas.exams.com/2022/localization/ar-sa")]
        public string ArabicName { get; set; }

        [XmlAttribute("Name", Namespace = "https://schemas.exams.com/2022/localization/mos-bf")]
        public string MooreName { get; set; }

        [XmlAttribute("Name", Namespace = "https://schemas.exams.com/2022/localization/en-us")]
        public string EnglishName { get; set; }


        /// <summary>
        /// Without an attribute marker, these four are written as child elements.
        /// </summary>
        public string InstanceType { get; set; }
        public string SessionType { get; set; }
        public string ExamType { get; set; }
        public string ModuleType { get; set; }

        [XmlAttribute()]
        public string Thumbnail { get; set; }


        [XmlIgnore()]
        public ImageSource ThumbnailSource { get; set; }

        /// <summary>
        /// For "data:image/png;base64,&lt;data&gt;", the comma after "base64" is found and
        /// everything after it is decoded; text without the marker is ignored, and a decode failure
        /// is only logged, leaving ThumbnailSource unchanged.
        /// </summary>
        internal void Commit()
        {
            if (string.IsNullOrWhiteSpace(Thumbnail)) return;

            int index = Thumbnail.IndexOf("base64,");

            if (index > -1)
            {
                int comma = Thumbnail.IndexOf(",", index);

                try
                {
                    byte[] buffer = Convert.FromBase64String(Thumbnail.Substring(comma + 1));
                    ThumbnailSource = Helper.GetBitmap(buffer);
                }
                catch (Exception ex)
                {
                    AppLog.Log("cannot_read_base64_encoded_thumbnail", ex);
                }
            }
        }
    }
}
