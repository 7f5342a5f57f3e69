// A stand-in for an outside report-card plug-in: the provider the program's ReportCardProviderReader
// creates with the running AppInfo; it offers one template, SimpleReportCardTemplate.
using System;
using System.Collections.Generic;
using System.IO;
using Exams;
using Exams.ReportCard;

namespace ReportCardProvider
{
    public class SimpleReportCardProvider : IReportCardProviderV3
    {
        public SimpleReportCardProvider(AppInfo info)
        {
            Info = info;
            Templates = new IReportCardTemplateV3[] { new SimpleReportCardTemplate(this) };
        }

        public AppInfo Info { get; }

        public string Name => "Simple report cards";
        public string Id => "6F1C2B0E-5A43-4C8E-9C61-2D7A0B5E9F10";
        public string Class => "ReportCard";
        public string Description => "One page per student with the module scores, the average, the rank and the mention.";
        public string Author => "Exams stand-ins";
        public string Version => "1.0";
        public string ProviderVersion => Version;

        public IEnumerable<IReportCardTemplateV3> Templates { get; }

        public bool IsLocked { get; private set; }
        public void Lock() => IsLocked = true;
        /// <summary>A stand-in makes no key: every key is refused, so a locked provider stays locked.</summary>
        public bool Unlock(string key = null) => false;

        /// <summary>No settings: every key gives the type's default (so no "icon_format" and no icon).</summary>
        public T GetValue<T>(string key) where T : IConvertible => default;
        public T GetValue<T>(string key, T defaultValue) where T : IConvertible => defaultValue;

        public string Locale { get; set; } = "en-us";
        public IEnumerable<string> Locales { get; } = new[] { "en-us" };

        public DateTime LastModified => File.GetLastWriteTime(typeof(SimpleReportCardProvider).Assembly.Location);

        /// <summary>Responses carry a file path (ReportCardQueryResponseFormat.FilePath) to a PDF.</summary>
        public int DocumentFormat => (int)ReportCardQueryResponseFormat.FilePath;
        public string DocumentContentType => "application/pdf";

        /// <summary>The path of Manual.html beside the plug-in, which the program shows in a browser.</summary>
        public object GetUserManual() => Path.Combine(Path.GetDirectoryName(typeof(SimpleReportCardProvider).Assembly.Location), "Manual.html");

        public object GetIcon() => null;
    }
}
