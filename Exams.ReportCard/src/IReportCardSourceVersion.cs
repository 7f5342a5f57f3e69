namespace Exams.ReportCard
{
    using System;

    /// <summary>
    /// A report card provider may be supplied data from different
    /// versions of the report card source.
    /// </summary>
    public interface IReportCardSourceVersion
    {
        /// <summary>
        /// The current version supported by this provider.
        /// </summary>
        Version Version { get; }

        /// <summary>
        /// A threshold that can be used to filter support by cards
        /// that can be supplied by multiple versions of the source.
        /// </summary>
        Version Threshold { get; }

        /// <summary>
        /// Determines whether the supplied version is supported by this
        /// plugin
        /// </summary>
        /// <returns>True if the supplied version is supported</returns>
        Boolean SupportsCardVersion(Version version);
    }
}
