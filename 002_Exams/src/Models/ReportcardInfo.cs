using Exams.Models;
using System;
using System.Net.Http;

namespace Exams.Models
{
    [Serializable]
    public class ReportcardInfo : Exams.Models.IIdentifiable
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
