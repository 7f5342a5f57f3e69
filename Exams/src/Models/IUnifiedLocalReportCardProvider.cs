/*
 * Describes a report card provider: its name, icon, validity and lock state, manifest, keyed
 * values and supplied templates.
 */
using Exams.Data;
using Exams.ReportCard;
using Exams.Views;
using System;
using System.Drawing;
using System.Collections.Generic;
namespace Exams.Models
{
    public interface IUnifiedLocalReportCardProvider
    {
        bool IsValid { get; }

        string Name { get; }

        Bitmap Icon { get; }

        object SourceProvider { get; }

        bool IsLocked { get; set; }

        bool Unlock(String key = null);

        ReportCardManifest ProviderManifest { get; }

        T GetValue<T>(string key) where T : IConvertible;

        /// <summary>
        /// Each listed template exposes its own Provider property, so templates and providers
        /// reference each other.
        /// </summary>
        IReadOnlyList<IUnifiedLocalReportCardTemplate> Templates { get; }
    }
}
