using Exams.Commands;
using Exams.Helpers;
using Exams.Models;
using Exams.Packaging;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Exams.Views
{
    /// <summary>
    /// Interaction logic for StudentCardProvidersAssistant.xaml
    /// </summary>
    public partial class StudentCardProvidersAssistant : PaneItem
    {
        #region Dependency properties

        /// <summary>
        /// Representa la Dependency Property para la propiedad <see cref="Providers"/>
        /// </summary>
        public static readonly DependencyProperty ProvidersProperty =
            DependencyProperty.Register("Providers",
                typeof(ObservableCollection<LocalStudentCardProvider>),
                typeof(StudentCardProvidersAssistant), new PropertyMetadata(null));

        /// <summary>
        /// Representa la Dependency Property para la propiedad <see cref="SelectedProvider"/>
        /// </summary>
        public static readonly DependencyProperty SelectedProviderProperty =
            DependencyProperty.Register("SelectedProvider",
                typeof(LocalStudentCardProvider), typeof(StudentCardProvidersAssistant),
                new PropertyMetadata(null));

        #endregion Dependency properties

        #region Properties

        /// <summary>
        /// Obtiene o establece una colección modificable de proveedores de carnets de estudiantes.
        /// </summary>
        public ObservableCollection<LocalStudentCardProvider> Providers
        {
            get { return (ObservableCollection<LocalStudentCardProvider>)GetValue(ProvidersProperty); }
            set { SetValue(ProvidersProperty, value); }
        }

        /// <summary>
        /// Obtiene o establece el elemento de la colección <see cref="Providers"/> que está seleccionado.
        /// </summary>
        public LocalStudentCardProvider SelectedProvider
        {
            get { return (LocalStudentCardProvider)GetValue(SelectedProviderProperty); }
            set { SetValue(SelectedProviderProperty, value); }
        }

        #endregion Properties

        #region Commands

        /// <summary>
        /// Obtiene o establece el comando para añadir proveedores de carnets de estudiantes.
        /// </summary>
        public ICommand AddProviderCommand { get; set; }

        /// <summary>
        /// Obtiene o establece el comando para eliminar proveedores de carnets de estudiantes.
        /// </summary>
        public ICommand DeleteProviderCommand { get; set; }

        /// <summary>
        /// Obtiene o establece el comando para descargar proveedores de carnets de estudiantes.
        /// </summary>
        public ICommand DownloadProviderCommand { get; set; }

        #endregion Commands

        #region Constructor

        /// <summary>
        /// Inicializa una instancia de éta clase.
        /// </summary>
        public StudentCardProvidersAssistant()
        {
            // Set before InitializeComponent, since the command properties raise no change.
            _setCommands();
            InitializeComponent();
            init();
        }

        #endregion Constructor

        private void init()
        {
            Providers = StudentCardHub.Providers;
        }

        private void _setCommands()
        {
            DeleteProviderCommand = new BasicCommand(_delete);
            AddProviderCommand = new BasicCommand(_add);
            DownloadProviderCommand = new BasicCommand(_download);
        }

        private void _download(object obj)
        {
            Misc.BeginStudentCardProviderDownload();
        }

        /// <summary>
        /// Installs a provider from a zip holding its folder, or from its folder, chosen through
        /// the folder's Manifest.xml, then reloads the providers.
        /// </summary>
        private void _add(object obj)
        {
            var file = FileHelper.GetExistingFileName("Zip files, Manifest.xml|*.zip;Manifest.xml");
            if (file == null) return;
            try
            {
                if (Path.GetExtension(file).ToLower() == ".zip")
                    ZipUtility.Extract(file, StudentCardHub.ProviderDirectory);
                else
                {
                    var source = Path.GetDirectoryName(file);
                    _copy(source, Path.Combine(StudentCardHub.ProviderDirectory, Path.GetFileName(source)));
                }
            }
            catch (System.Exception ex)
            {
                AppLog.Log("StudentCardProvidersAssistant.Add", ex);
                Forms.Show(ex.Message);
            }
            StudentCardHub.Load(true);
        }

        static void _copy(string source, string destination)
        {
            Directory.CreateDirectory(destination);
            foreach (var f in Directory.GetFiles(source))
                File.Copy(f, Path.Combine(destination, Path.GetFileName(f)), true);
            foreach (var d in Directory.GetDirectories(source))
                _copy(d, Path.Combine(destination, Path.GetFileName(d)));
        }

        /// <summary>
        /// The provider's folder is marked deleted and goes at the next scan.
        /// </summary>
        private void _delete(object obj)
        {
            if (SelectedProvider == null) return;
            Forms.Confirm(Properties.Resources.Label_DeleteItemQuestion, () => StudentCardHub.Delete(SelectedProvider), null, true);
        }
    }
}
