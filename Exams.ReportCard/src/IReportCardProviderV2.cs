namespace Exams.ReportCard
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    [Guid("302B3116-7609-49C4-A8E1-E0F28E123C79")]
    public interface IReportCardProviderV2 : IPlugin
    {
        Boolean Unlock(String key = null);

        T GetValue<T>(String key) where T : IConvertible;

        T GetValue<T>(String key, T defaultValue) where T : IConvertible;

        void Lock();

        /// <summary>
        /// Retrieves all report card templates provided.
        /// </summary>
        IEnumerable<IReportCardTemplateV2> Templates { get; }

        String ProviderVersion { get; }

        Boolean IsLocked { get; }

        String Locale { get; set; }

        IEnumerable<String> Locales { get; }

        DateTime LastModified { get; }

        Int32 DocumentFormat { get; }

        String DocumentContentType { get; }

        /// <summary>
        /// Retrieves the authoritative user manual for this template.
        /// </summary>
        /// <returns>A stream containing the user manual which is to
        /// be rendered by the user. The stream should not be null</returns>
        Object GetUserManual();

        /// <summary>
        /// Renders an image that represents the family of report
        /// cards.
        /// </summary>
        /// <returns>A stream containing the rendered image. The stream should not
        /// be null</returns>
        Object GetIcon();
    }
}
