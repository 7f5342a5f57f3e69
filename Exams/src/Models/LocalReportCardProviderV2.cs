/*
 * Wraps an installed plugin provider behind IUnifiedLocalReportCardProvider. Unlock, Lock and
 * GetValue are passed on to whichever of the V2 or V3 interfaces the source implements. The
 * provider constructor marks the wrapper valid and wraps each template. The manifest-only
 * constructor leaves SourceProvider null, IsValid false and Templates empty.
 */
using Exams.ReportCard;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace Exams.Models
{
	/// <summary>
	/// Represents a report card template provider that is (auto)installed.
	/// </summary>
	public class LocalReportCardProviderV2 : INotifyPropertyChanged, IUnifiedLocalReportCardProvider
	{
		private bool _locked;
		private List<LocalReportCardTemplateV2> _templates = new List<LocalReportCardTemplateV2>();

		/// <summary>
		/// Initializes a new instance using the specified parameters.
		/// </summary>
		/// <param name="provider">The provider.</param>
		/// <param name="providerManifest">The provider manifest information.</param>
		public LocalReportCardProviderV2(IReportCardProviderV2 provider, ReportCardManifest providerManifest)
		{
			SourceProvider = provider;
			// The provider must also implement IPlugin, or this cast throws InvalidCastException.
			Name = ((IPlugin)provider).Name;
			ProviderManifest = providerManifest;
			IsValid = true;
			_init();
		}

		public LocalReportCardProviderV2(ReportCardManifest manifest)
		{
			ProviderManifest = manifest;
			Name = manifest.ReportCard?.Name;
		}

		/// <summary>
		/// Copies the source's lock state after the call; with no recognised source, IsLocked keeps
		/// its current value and the result is its negation.
		/// </summary>
		public bool Unlock(string key)
		{
			if (SourceProvider is Exams.ReportCard.IReportCardProviderV2 p2)
			{
				p2.Unlock(key);
				IsLocked = p2.IsLocked;
			}
			else if (SourceProvider is Exams.ReportCard.IReportCardProviderV3 p3)
			{
				p3.Unlock(key);
				IsLocked = p3.IsLocked;
			}
			return !IsLocked;
		}

		private void _init()
		{
			if (IsValid)
				IsLocked = (SourceProvider as IReportCardProviderV2).IsLocked;

			// Templates are read only through the V2 interface.
			foreach (var item in (SourceProvider as IReportCardProviderV2).Templates)
			{
				_templates.Add(new LocalReportCardTemplateV2(item, this));
			}
		}

		public object SourceProvider { get; }

		public ReportCardManifest ProviderManifest { get; internal set; }

		private void OnPropertyChanged([CallerMemberName] string name = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public bool IsLocked
		{
			get => _locked;
			// Raises PropertyChanged on every assignment, even when the value has not changed.
			set
			{
				_locked = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Passes the call on and copies the source's lock state.
		/// </summary>
		public void Lock()
		{
			if (SourceProvider is Exams.ReportCard.IReportCardProviderV2 p2)
			{
				p2.Lock();
				IsLocked = p2.IsLocked;
			}
			else if (SourceProvider is Exams.ReportCard.IReportCardProviderV3 p3)
			{
				p3.Lock();
				IsLocked = p3.IsLocked;
			}
		}

		public bool IsValid { get; set; }

		public string Name { get; set; }

		public Bitmap Icon { get; }


		public IReadOnlyList<IUnifiedLocalReportCardTemplate> Templates => _templates;

		/// <summary>
		/// Returns default(T) when the source implements neither interface.
		/// </summary>
		public T GetValue<T>(string key) where T : IConvertible
		{
			if (SourceProvider is Exams.ReportCard.IReportCardProviderV2 p2)
				return p2.GetValue<T>(key);
			else if (SourceProvider is Exams.ReportCard.IReportCardProviderV3 p3)
				return p3.GetValue<T>(key);

			return default(T);
		}
	}
}
