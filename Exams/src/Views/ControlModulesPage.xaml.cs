/*
 * Runs the module list page of the control space. The constructor casts the current document's
 * instance to InstanceA, builds the view model over it and binds that model as the DataContext.
 * After the XAML has loaded, it restores the list column width from stored preferences.
 * GetPreferences hands the live width back under the same "List.Width" key.
 */
using Exams.Properties;
using System.Windows;
using Exams.Controls;
using Exams.Commands;
using System.Windows.Controls;
using System.Collections.Generic;
using Exams.ViewModels;
using Exams.Data;

namespace Exams.Views
{
    /// <summary>
    /// Interaction logic for ControlModulesPage.xaml
    /// </summary>
    public partial class ControlModulesPage : ControlPageBase
    {

        public override string PreferenceId { get; } = "Spaces/Control/Pages/Modules";

        public static readonly DependencyProperty InstanceProperty = DependencyProperty.Register("Instance", typeof(Data.InstanceA), typeof(ControlModulesPage));

        public ControlModulesPage()
        {
            // The as-cast yields null when the current instance is not an InstanceA, and the view
            // model is then built over null.
            Instance = Document.Current.Instance as Data.InstanceA;
            Model = new ViewModels.ControlModulesPageViewModel(Instance);
            this.DataContext = Model;
            InitializeComponent();
            // Runs after InitializeComponent because _ListColumn is only assigned while the XAML
            // loads.
            _setPreferences();
        }

        public ControlModulesPageViewModel Model { get; }
        public Data.InstanceA Instance
        {
            get { return (Data.InstanceA)this.GetValue(InstanceProperty); }
            set { this.SetValue(InstanceProperty, value); }
        }

        private void _setPreferences()
        {
            PreferenceFactory factory = PreferenceFactory.Query(this);
            // Falls back to a width of 200 when no width has been saved.
            _ListColumn.Width = new GridLength(factory.Get("List.Width", 200));
        }
        public override void GetPreferences(IDictionary<string, object> h)
        {
            h.Add("List.Width", _ListColumn.ActualWidth);
        }
    }
}
