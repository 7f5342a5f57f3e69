/*
 * Adapts an installed report-card plug-in into a bindable model, or only its manifest when no
 * plug-in instance is given. The plug-in constructor records the source, marks the wrapper valid
 * and runs _init, which copies the lock state and wraps each plug-in template with this object as
 * its parent. Lock, Unlock and GetValue dispatch on whichever provider interface SourceProvider
 * implements. Property setters raise PropertyChanged so bound views refresh.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Exams.ReportCard;

namespace Exams.Models;

public class LocalReportCardProviderV3 : INotifyPropertyChanged, IUnifiedLocalReportCardProvider
{
    public object SourceProvider { get; }

    public ReportCardManifest ProviderManifest { get; internal set; }
    public LocalReportCardProviderV3(IReportCardProviderV3 provider, ReportCardManifest providerManifest)
    {
        SourceProvider = provider;
        Name = provider.Name;
        ProviderManifest = providerManifest;
        IsValid = true;
        _init();
    }
    /// <summary>
    /// In this manifest-only form SourceProvider stays null, IsValid stays false and Templates
    /// stays empty, and Name is null when the manifest has no ReportCard entry.
    /// </summary>
    public LocalReportCardProviderV3(ReportCardManifest manifest)
    {
        ProviderManifest = manifest;

        Name = manifest.ReportCard?.Name;
    }
    private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string name = null)
    {
        this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
    public event PropertyChangedEventHandler PropertyChanged;

    private bool _locked;
    public bool IsLocked
    {
        get
        {
            return _locked;
        }
        set
        {
            _locked = value;
            OnPropertyChanged(nameof(IsLocked));
        }
    }

    public void Lock()
    {
        // The V2 interface is tested before V3, so an object implementing both is handled through
        // V2.
        if (SourceProvider is IReportCardProviderV2 v2)
        {
            v2.Lock();
            IsLocked = v2.IsLocked;
            return;
        }

        else if (SourceProvider is IReportCardProviderV3 v3)
        {
            v3.Lock();
            IsLocked = v3.IsLocked;
            return;
        }
    }

    string _name;
    /// <summary>
    /// Passes the key on, then re-reads the plug-in's lock flag through the IsLocked setter so
    /// bindings are notified; returns true when the provider reports itself unlocked afterwards.
    /// </summary>
    public bool Unlock(string key)
    {
        if (SourceProvider is IReportCardProviderV2 v2)
        {
            v2.Unlock(key);
            IsLocked = v2.IsLocked;
        }
        else if (SourceProvider is IReportCardProviderV3 v3)
        {
            v3.Unlock(key);
            IsLocked = v3.IsLocked;
        }

        return !IsLocked;
    }

    public bool IsValid { get; set; }
    public string Name
    {
        get
        {
            return _name;
        }
        set
        {
            _name = value;
            OnPropertyChanged(nameof(Name));
        }
    }

    private Bitmap _icon;
    public Bitmap Icon
    {
        get
        {
            return _icon;
        }
        set
        {
            _icon = value;
            OnPropertyChanged(nameof(Icon));
        }
    }

    System.Collections.Generic.List<IUnifiedLocalReportCardTemplate> _templates = new(); 
    public System.Collections.Generic.IReadOnlyList<IUnifiedLocalReportCardTemplate> Templates => _templates;

    public T GetValue<T>(string key) where T : IConvertible
    {
        if (SourceProvider is IReportCardProviderV2 v2)
        {
            return v2.GetValue<T>(key);
        }
        else if (SourceProvider is IReportCardProviderV3 v3)
        {
            return v3.GetValue<T>(key);
        }
        // Reached when SourceProvider implements neither interface, as after the manifest-only
        // constructor.
        return default;
    }

    void _init()
    {
        if (IsValid)
        {
            IsLocked = (SourceProvider as IReportCardProviderV3).IsLocked;
        }
        foreach (var item in (SourceProvider as IReportCardProviderV3).Templates)
        {
            _templates.Add(new LocalReportCardTemplateV3(item, this));
        }
    }
}
