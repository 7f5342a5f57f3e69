/*
 * Shows a read-only list of subjects in a popup centred over the main window and titled by the
 * caller. The list binds to the Modules dependency property, reached through a DataContext set to
 * the window itself.
 */
using Exams.Data;
using Exams.Views;
using System.Collections.Generic;
using System.Windows;

namespace Exams.Views
{
    /// <summary>
    /// Logique d'interaction pour ModuleDisplay.xaml
    /// </summary>
    public partial class ModuleDisplay
    {
        /* Attributes */

        public static readonly DependencyProperty ModulesProperty =
        DependencyProperty.Register("Modules", typeof(IEnumerable<ModuleBase>), 
            typeof(ModuleDisplay), new PropertyMetadata(null));

        /* Constructors */

        public ModuleDisplay(string title, IEnumerable<ModuleBase> modules)
        {
            InitializeComponent();
            // Binding to itself lets the XAML ListView read Modules directly.
            DataContext = this;
            Owner = Application.Current.MainWindow;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Title = title;
            Modules = modules;
        }

        /* Properties */

        public IEnumerable<ModuleBase> Modules {
            get => (IEnumerable<ModuleBase>)GetValue(ModulesProperty);
            set => SetValue(ModulesProperty, value);
        }
    }
}
