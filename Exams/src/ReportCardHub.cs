/*
 * Keeps the static list of report card providers and mirrors their templates in `Templates`.
 * `Initialize` sets the provider folder, hooks the collection handler and queues a first `Load` on
 * the dispatcher. `Load` scans the folder on a worker thread, adds a provider for each manifest
 * not already present, wrapping V2 and V3 plugins and using a placeholder for anything else, and
 * then raises `Modified`. Adding or removing a valid provider adds or removes its templates, while
 * an invalid provider contributes none.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Exams.Models;
using Exams.ReportCard;

namespace Exams
{
    public class ReportCardHub
    {
        public static ObservableCollection<IUnifiedLocalReportCardProvider> Providers { get; } = new ObservableCollection<IUnifiedLocalReportCardProvider>();
        public static event Action Modified;

        private static ObservableCollection<IUnifiedLocalReportCardTemplate> _templates =
            new ObservableCollection<IUnifiedLocalReportCardTemplate>();

        public static ObservableCollection<IUnifiedLocalReportCardTemplate> Templates => _templates;
        public static string ProviderDirectory { get; private set; }

        public static void Initialize()
        {
            ProviderDirectory = Env.Expand(@"$ProgramData$\Report cards");
            // Subscribed before the first `Load`, so providers it adds bring their templates.
            Providers.CollectionChanged += Providers_CollectionChanged;
            // once the message loop runs, so that the loading ends on the UI thread
            Application.Current.Dispatcher.BeginInvoke(new Action(() => Load()));
        }

        /// <summary>
        /// Only Add and Remove are handled; a Reset or Replace leaves `Templates` as it was.
        /// </summary>
        private static void Providers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                {
                    foreach (IUnifiedLocalReportCardProvider provider in e.NewItems)
                    {
                        if (provider.IsValid)
                        {
                            foreach (var template in provider.Templates)
                            {
                                Templates.Add(template);
                            }
                        }
                    }
                    break;
                }
                case NotifyCollectionChangedAction.Remove:
                {
                    foreach (IUnifiedLocalReportCardProvider provider in e.OldItems)
                    {
                        if (provider.IsValid)
                        {
                            provider.Templates.ToList().ForEach(x => Templates.Remove(x));
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Marks the provider by creating an empty "deleted" file in its folder instead of deleting
        /// the folder, then removes it from the list and reloads. If the folder is gone or the
        /// marker already exists, nothing happens, and the provider stays in the list.
        /// </summary>
        public static void Delete(IUnifiedLocalReportCardProvider provider)
        {
            var drc = Providers.FirstOrDefault(x => x == provider);
            if (drc != null)
            {
                if (Directory.Exists(drc.ProviderManifest.Directory))
                {
                    var fp = Path.Combine(drc.ProviderManifest.Directory, "deleted");
                    if (!File.Exists(fp))
                    {
                        File.Create(fp).Close();
                        Providers.Remove(drc);
                        Load(true);
                    }
                }
            }
        }

        public static bool IsLoaded { get; private set; }

        private static Task<IEnumerable<Tuple<ReportCardManifest, object>>> _getProvidersAsync() =>
            Task.Run<IEnumerable<Tuple<ReportCardManifest, object>>>(_getReportCards);

        /// <summary>
        /// Callers cannot await this. The code after the await resumes on the captured context, so
        /// when started on the dispatcher the `Providers` changes and the template updates run
        /// there. `IsLoaded` turns true before the scan finishes.
        /// </summary>
        public static async void Load(bool force = false)
        {
            IsLoaded = true;
            var rcps = await _getProvidersAsync();
            
            // A null scan ends the load without raising `Modified`.
            if (rcps == null)
            {
                return;
            }

            foreach (var item in rcps)
            {
                // Entries without a manifest are skipped.
                if (item.Item1 != null)
                {
                    switch (item.Item2)
                    {
                        case IReportCardProviderV2 rc:
                        {
                            // Matched by plugin id among valid V2 providers, so a rescan does not
                            // add the same plugin twice.
                            if (!Providers.Any(x => x is LocalReportCardProviderV2 && x.IsValid && ((IPlugin)(x.SourceProvider as IReportCardProviderV2)).Id == ((IPlugin)(rc)).Id))
                            {
                                Providers.Add(new LocalReportCardProviderV2(rc, item.Item1));
                            }
                            break;
                        }
                        case IReportCardProviderV3 rc3:
                        {
                            if (!Providers.Any(x => x is LocalReportCardProviderV3 && x.IsValid && ((IPlugin)(x.SourceProvider as IReportCardProviderV3)).Id == ((IPlugin)(rc3)).Id))
                            {
                                Providers.Add(new LocalReportCardProviderV3(rc3, item.Item1));
                            }

                            break;
                        }
                        default:
                        {
                            // Unrecognised entries are matched by manifest folder, so one
                            // placeholder is kept per folder.
                            if (!Providers.Any(x => x.ProviderManifest.Directory == item.Item1.Directory))
                                Providers.Add(new DummyLocalReportCardProvider(item.Item1));
                            break;
                        }
                    }
                }
            }
            // Raised after every load that got a scan result, even when nothing was added.
            Modified?.Invoke();
        }

        private static IEnumerable<Tuple<ReportCardManifest, object>> _getReportCards() =>
            ReportCardProviderScanner.Scan(ProviderDirectory);
    }
}
