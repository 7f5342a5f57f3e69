/*
 * Home panel of the backstage area. Its buttons either open a work sheet in the main window or
 * open the activation dialog. Its dependency properties carry the activation state, the viewer,
 * the setup view and an optional message for bindings. Setting Message is enough to toggle
 * HasMessage, because a change callback keeps the two in step. The parameterless constructor reads
 * activation from the running license, while the other constructors set Viewer and Message and
 * leave IsActivated at false.
 */
using Exams.Controls;
using Exams.Data;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Exams.Views
{
    public partial class AppHome : UserControl
    {
        public AppHome()
        {
            InitializeComponent();
            // Missing license info counts as not activated, so IsActivated is true only when a
            // license exists and reports itself valid.
            IsActivated = Exams.Application.Running.LicenseInfo != null && Exams.Application.Running.LicenseInfo.IsLicenseValid;
        }

        public AppHome(Viewer viewer)
        {
            Viewer = viewer;
            InitializeComponent();
        }

        public AppHome(Viewer viewer, string message)
        {
            // Message is set before InitializeComponent, yet it still fires _messageChanged, so a
            // non-null message already has HasMessage true when the markup loads. A null message
            // causes no change and leaves HasMessage false.
            Message = message;
            Viewer = viewer;
            InitializeComponent();
        }


        public bool IsActivated
        {
            get { return (bool)GetValue(IsActivatedProperty); }
            set { SetValue(IsActivatedProperty, value); }
        }
        public static readonly DependencyProperty IsActivatedProperty =
            DependencyProperty.Register("IsActivated", typeof(bool),
                typeof(AppHome), new PropertyMetadata(default(bool)));

        public Viewer Viewer
        {
            get { return (Viewer)GetValue(ViewerProperty); }
            set { SetValue(ViewerProperty, value); }
        }
        public static readonly DependencyProperty ViewerProperty =
            DependencyProperty.Register("Viewer", typeof(Viewer),
                typeof(AppHome), new PropertyMetadata(null));


        private void _ActionClick(object sender, RoutedEventArgs e)
        {
            // The button's Tag picks the target sheet. A missing Tag becomes the empty string,
            // which falls to the default branch.
            var control = ((Button)sender).Tag?.ToString() ?? string.Empty;

            var main = IOManager.MainWindow;

            switch (control)
            {
                case "results": main.SwitchOrNew<ResultsSheet>(); break;
                case "cards": main.SwitchOrNew<ReportCardSheet>(); break;
                case "students": main.SwitchOrNew<StudentsSheet>(); break;
                case "ses": main.SwitchOrNew<ControlSheet>(); break;
                case "sct": main.SwitchOrNew<InputSheet>(); break;
                case "StudentCard": main.SwitchOrNew<StudentCardSheet>(); break;
                    case "documentation" : main.SwitchOrNew<DocumentationSheet>(); break;
                // An unknown tag returns before the backstage is closed, so such a click leaves it
                // open.
                default: return;
            }
            main.IsBackstageOpened = false;
        }
        
        public FileTemplateSetup SetupView
        {
            get { return (FileTemplateSetup)GetValue(SetupViewProperty); }
            set { SetValue(SetupViewProperty, value); }
        }

        public static readonly DependencyProperty SetupViewProperty =
            DependencyProperty.Register("SetupView", typeof(FileTemplateSetup),
                typeof(AppHome), new PropertyMetadata(null));


        public bool HasMessage
        {
            get { return (bool)GetValue(HasMessageProperty); }
            set { SetValue(HasMessageProperty, value); }
        }
        public static readonly DependencyProperty HasMessageProperty =
            DependencyProperty.Register("HasMessage", typeof(bool),
                typeof(AppHome), new PropertyMetadata(default(bool)));




        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }
        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register("Message", typeof(string),
                typeof(AppHome), new PropertyMetadata(null, _messageChanged));

        /// <summary>
        /// HasMessage follows Message: any non-null value sets it true, and resetting Message to
        /// null sets it false again.
        /// </summary>
        private static void _messageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as AppHome).HasMessage = (d as AppHome).Message != null;
        }

        private void Button_ActivateApp(object sender, RoutedEventArgs e)
        {
            new Views.OnlineActivationWindow(false).ShowDialog();
        }

        /// <summary>
        /// Same dialog as activation, with the flag set to true for the trial path.
        /// </summary>
        private void Button_Trial(object sender, RoutedEventArgs e)
        {
            new Views.OnlineActivationWindow(true).ShowDialog();
        }
    }
}
