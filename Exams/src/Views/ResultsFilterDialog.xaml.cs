/*
 * Lets the user build a filter for results within a session, a module or a class instance, and
 * returns it as an AnalysisRule. Each public constructor picks the scope for the
 * FilterDialogViewModel. All of them share a private constructor that sets the owner and the
 * validate command. After closing, the caller reads GetRule().
 */
using Exams.Commands;
using Exams.Data;
using Exams.ViewModels;
using System.Windows;
using System.Windows.Input;

namespace Exams.Views
{
    /// <summary>
    /// Interaction logic for ResultsFilterDialog.xaml
    /// this dialog will simply return an analysis rule based on the users choice
    /// so we can filter results;
    /// </summary>
    public partial class ResultsFilterDialog : Window
    {
        AnalysisRule _rule;

        private ResultsFilterDialog(AnalysisRule rule)
        {
            Owner = Application.Current.MainWindow;
            // The command is created before InitializeComponent, so XAML bindings to
            // ValidateCommand find it when they first resolve.
            _setCommands();
            InitializeComponent();
        }

        void _setCommands()
        {
            ValidateCommand = new BasicCommand((object param) =>
            {
                _validate(param);
            });
        }

        public ResultsFilterDialog(SessionBase session, AnalysisRule rule) : this(rule)
        {
            // Model is assigned after InitializeComponent. Because it is a dependency property,
            // bindings pick up the new value.
            Model = new FilterDialogViewModel(session, rule);
        }
        public ResultsFilterDialog(ModuleBase module, AnalysisRule rule) : this(rule)
        {
            Model = new FilterDialogViewModel(module, rule);
        }
        public ResultsFilterDialog(InstanceBase @class, AnalysisRule rule) : this(rule)
        {
            Model = new FilterDialogViewModel(@class, rule);
        }


        /// <summary>
        /// Returns null if the dialog was closed without validating, or if the model was not valid
        /// at validation.
        /// </summary>
        public AnalysisRule GetRule()
        {
            return _rule;
        }
        public static readonly DependencyProperty ModelProperty = DependencyProperty.Register(
            nameof(Model), typeof(FilterDialogViewModel), typeof(ResultsFilterDialog), new PropertyMetadata(default(FilterDialogViewModel))
        );

        public FilterDialogViewModel Model
        {
            get
            {
                return (FilterDialogViewModel)GetValue(ModelProperty);
            }
            set
            {
                SetValue(ModelProperty, value);
            }
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                // The window is moved only on a left-button press, because DragMove throws when
                // the left button is not down.
                this.DragMove();
            }
        }

        public static readonly DependencyProperty ValidateCommandProperty =
            DependencyProperty.Register(nameof(ValidateCommand), typeof(ICommand), typeof(ResultsFilterDialog), new PropertyMetadata());

        public ICommand ValidateCommand
        {
            get
            {
                return (ICommand)GetValue(ValidateCommandProperty); }
            set { SetValue(ValidateCommandProperty, value); }
        }


        private void _validate(object param)
        {
            if (Model.IsValid)
            {
                _rule = Model.GetRule();
            }
            // The dialog always closes. An invalid model simply leaves _rule unset.
            Close();
        }

    }
}
