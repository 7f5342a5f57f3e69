/*
 * Catalogue entry for a downloadable student card, shaped like ReportcardInfo except that Id has
 * no setter.
 */
using System;

namespace Exams.Models
{
    [Serializable]
    public class StudentCardInfo : IIdentifiable
    {
        public string DownloadLink { get; set; }
        public string Id { get;  }
        public string Name { get; set; }
        public string Version { get; set; }
        public DateTime LastModified { get; set; }
        public string Uid { get; set; }
        public string GroupName { get; set; }
      
    }
}
