using Exams.Commands;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Exams
{
    /// <summary>
    /// What the backstage offers: a new file, opening a file, from a dialog or from the recent files, and the options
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
            NewCommand = new BasicCommand(x =>
            {
                if (Views.Viewer.Current != null && !IOManager.CloseActiveFile()) return;
                IOManager.MainWindow._appHome.SetupView = new Views.FileTemplateSetup();
            });
            OptionsCommand = new BasicCommand(x => Misc.EditAppOptions());
        }

        public ObservableCollection<RecentFileViewModel> RecentFiles => RecentFilesManager.Files;

        public ICommand OpenCommand { get; }

        /// <summary>
        /// Shows the setup of a new document on the home page
        /// </summary>
        public ICommand NewCommand { get; }

        public ICommand OptionsCommand { get; }

        /// <summary>
        /// Opens the <see cref="RecentFileViewModel"/> given as parameter
        /// </summary>
        public ICommand OpenRecentCommand { get; }
    }
}
