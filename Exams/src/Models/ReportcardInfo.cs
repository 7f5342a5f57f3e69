/*
 * Catalogue entry for a downloadable report card, with its download link, version and
 * last-modified time alongside its Id, Name and Uid.
 */
using Exams.Models;
using System;
using System.Net.Http;

namespace Exams.Models
{
    [Serializable]
    public class ReportcardInfo : IIdentifiable
    {
        public string DownloadLink { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public string Version { get; set; }
        public DateTime LastModified { get; set; }
        public string Uid { get; set; }
        public string GroupName { get; set; }
    }
}
