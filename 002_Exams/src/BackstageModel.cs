using Exams.Commands;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Exams
{
    /// <summary>
    /// What the backstage offers: opening a file, from a dialog or from the recent files
    /// </summary>
    public class BackstageModel
    {
        public BackstageModel()
        {
            OpenCommand = new BasicCommand(x =>
            {
                var path = Helper.RequestFile();
                if (path != null) IOManager.OpenFile(path);
            });
            OpenRecentCommand = new BasicCommand(x => IOManager.OpenFile(((RecentFileViewModel)x).FileLocation));
        }

        public ObservableCollection<RecentFileViewModel> RecentFiles => RecentFilesManager.Files;

        public ICommand OpenCommand { get; }

        /// <summary>
        /// Opens the <see cref="RecentFileViewModel"/> given as parameter
        /// </summary>
        public ICommand OpenRecentCommand { get; }
    }
}
