using Exams.Account;
using Exams.Commands;
using Exams.Helpers;
using Exams.Models;
using System.Collections.ObjectModel;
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
        }

        private void _add(object obj)
        {
        }

        private void _delete(object obj)
        {
        }
    }
}
