namespace Exams.ReportCard
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Represents a family of report card templates.
    /// </summary>
    [Guid("08126E97-2E43-4564-950F-8ABFC4F1D69A")]
    public interface IReportCardProvider : IPlugin
    {
        /// <summary>
        /// Retrieves all report card templates provided.
        /// </summary>
        IReadOnlyList<IReportCardTemplateV2> Templates { get; }

        Boolean IsLocked { get; }

        Boolean IsRestricted { get; }

        CultureInfo Culture { get; set; }

        void Lock();

        Boolean Unlock(String key);

        String GetName();

        DateTime LastModified { get; }

        String ProviderVersion { get; }

        T GetValue<T>(String key) where T : IConvertible;

        T GetValue<T>(String key, T defaultValue) where T : IConvertible;

        String DocumentFormat { get; }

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
        Object GetIconFile();
    }
}
