/*
 * Keeps a static registry of student card providers found under a program-data folder, plus a flat
 * Templates collection that mirrors the templates of valid providers. Initialize must run first:
 * it sets ProviderDirectory, hooks Providers' CollectionChanged so that adds and removes update
 * Templates, and queues Load on the dispatcher. Load scans the folder on a thread-pool task, adds
 * providers not yet present, then raises Modified. Delete marks a provider's folder with a
 * "deleted" file, removes the provider and rescans.
 */
using Exams.Models;
using Exams.StudentCard;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Exams
{
    public class StudentCardHub
    {

        /// <summary>
        /// Only Add and Remove are handled, and invalid providers contribute templates in neither
        /// direction.
        /// </summary>
        private static void Providers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (LocalStudentCardProvider item in e.NewItems)
                {
                    if (item.IsValid)
                    {
                        foreach (var template in item.Templates)
                            Templates.Add(template);
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (LocalStudentCardProvider item in e.OldItems)
                {
                    // ToList takes a snapshot of the provider's templates before they are removed
                    // one by one from the shared collection.
                    if (item.IsValid)
                        item.Templates.ToList().ForEach(x => Templates.Remove(x));
                }
            }
        }

        public static event Action Modified;

        public static ObservableCollection<LocalStudentCardProvider> Providers { get; } = new ObservableCollection<LocalStudentCardProvider>();

        public static ObservableCollection<LocalStudentCardTemplate> Templates
        {
            get { return _templates; }
        }

        public static string ProviderDirectory
        {
            get;
            private set;
        }

        public static void Initialize()
        {
            ProviderDirectory = Env.Expand(@"$ProgramData$\Student cards");

            Providers.CollectionChanged += Providers_CollectionChanged;
            // once the message loop runs, so that the loading ends on the UI thread
            Application.Current.Dispatcher.BeginInvoke(new Action(() => Load()));
        }

        public static void Delete(LocalStudentCardProvider provider)
        {
            var pr = Providers.FirstOrDefault(x => x == provider);
            if (pr != null)
            {
                if (Directory.Exists(pr.Manifest.Directory))
                {
                    var markfile = Path.Combine(pr.Manifest.Directory, "deleted");
                    // If the marker already exists, the provider is neither removed nor rescanned.
                    if (!File.Exists(markfile))
                    {
                        File.Create(markfile).Close();

                        Providers.Remove(pr);
                        Load(true);

                    }
                }
            }
        }

        public static bool IsLoaded
        {
            get;
            private set;
        }

        private static async Task<IEnumerable<Tuple<StudentCardManifest, object>>> _getProvidersAsync()
        {
            return await Task.Run(_getStudentCards);
        }

        private static ObservableCollection<LocalStudentCardTemplate> _templates = new ObservableCollection<LocalStudentCardTemplate>();

        public static async void Load(bool force = false)
        {
            // IsLoaded turns true as soon as loading starts, before the scan has finished.
            IsLoaded = true;

            // When Load starts on the dispatcher, the code after this await resumes there, so
            // Providers and Templates change on the UI thread.
            var res = await _getProvidersAsync();
            if (res != null)
            {
                foreach (var tuple in res)
                {
                    // Scan entries without a manifest are skipped.
                    if (tuple.Item1 != null)
                    {
                        var instance = tuple.Item2;
                        if (instance is IStudentCardProviderV1 provider)
                        {
                            // Plugin instances are deduplicated by plugin Id among valid
                            // providers; entries with no provider instance are deduplicated by
                            // manifest directory and added with a null provider.
                            if (!Providers.Any(x => x.IsValid && x.Provider.Id == (provider as IPlugin).Id))
                                Providers.Add(new LocalStudentCardProvider(provider, tuple.Item1));
                        }
                        else if (!Providers.Any(x => x.Manifest.Directory == tuple.Item1.Directory))
                            Providers.Add(new LocalStudentCardProvider(null, tuple.Item1));
                    }

                }
            }
            Modified?.Invoke();
        }

        private static IEnumerable<Tuple<StudentCardManifest, object>> _getStudentCards()
        {
            return StudentCardProviderScanner.Scan(ProviderDirectory);
        }
    }
}
