/*
 * A placeholder provider built from a manifest alone. It takes its name from the manifest's report
 * card and never unlocks, and GetValue throws. IsValid stays false, while Icon, SourceProvider and
 * Templates stay null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Exams.Models
{
	public class DummyLocalReportCardProvider : IUnifiedLocalReportCardProvider
	{
		public DummyLocalReportCardProvider(ReportCardManifest manifest)
		{
			ProviderManifest = manifest;
			Name = manifest.ReportCard?.Name;
		}

		public bool IsValid { get; }
		public string Name { get; set; }

		public bool Unlock(string key = null)
		{
			return false;
		}

		public T GetValue<T>(string key) where T : IConvertible
		{
			throw new NotSupportedException();
		}

		public bool IsLocked { get; set; }

		public Bitmap Icon { get; }
		public object SourceProvider { get; }
		public ReportCardManifest ProviderManifest { get; }
		public IReadOnlyList<IUnifiedLocalReportCardTemplate> Templates { get; }
	}

}
