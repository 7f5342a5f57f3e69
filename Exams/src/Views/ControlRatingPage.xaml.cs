/*
 * Runs the rating page of the control space. It stores a new view model in the Model dependency
 * property and loads the XAML. It then sizes the list column from the saved "List.Width"
 * preference, or 200 if none is stored. GetPreferences writes the column's actual width back under
 * that key.
 */
using Exams.Data;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Exams.Views
{
    /// <summary>
    /// Interaction logic for ControlRatingPage.xaml
    /// </summary>
    public partial class ControlRatingPage : ControlPageBase
    {

        public static readonly DependencyProperty ModelProperty = DependencyProperty.Register("Model", typeof(Exams.ViewModels.ControlRatingPageViewModel), typeof(ControlRatingPage));

        public ControlRatingPage()
        {
            Model = new Exams.ViewModels.ControlRatingPageViewModel();
            this.InitializeComponent();
            // Must follow InitializeComponent, because _list only exists once the XAML has loaded.
            _setPreferences();
        }

        /// <summary>
        /// Unlike the other pages, this id starts with an extra "Control/" segment, so its values
        /// are stored under a separate path from the sheet's "Spaces/Control".
        /// </summary>
        public override string PreferenceId { get { return "Control/Spaces/Control/Pages/Rating"; } }

        public override void GetPreferences(IDictionary<string, object> h)
        {
            h.Add("List.Width",  _list.ActualWidth);
        }

        private void _setPreferences()
        {
            PreferenceFactory factory = PreferenceFactory.Query(this);
            // _list takes a GridLength width, so it is a grid column definition and not the list
            // control itself.
            _list.Width = new GridLength(factory.Get("List.Width", 200));
        }

        public Exams.ViewModels.ControlRatingPageViewModel Model
        {
            get { return (Exams.ViewModels.ControlRatingPageViewModel)this.GetValue(ModelProperty); }
            set { this.SetValue(ModelProperty, value); }
        }

    }
}
