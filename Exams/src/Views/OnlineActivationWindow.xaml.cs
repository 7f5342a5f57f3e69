/*
 * Asks the service to activate this copy with a key the user types, or to start a trial. The
 * request names this device by its id. The window shows what the service answers, a refusal or a
 * failed call; the answer is not kept, so the licence stays as LicenseManager found it at start.
 */
using Exams.Helpers;
using Exams.Licensing;
using System.Windows;

namespace Exams.Views
{
    public partial class OnlineActivationWindow : Window
    {
        public static readonly DependencyProperty KeyProperty = DependencyProperty.Register(nameof(Key), typeof(string), typeof(OnlineActivationWindow), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(nameof(Message), typeof(string), typeof(OnlineActivationWindow));
        public static readonly DependencyProperty IsWorkingProperty = DependencyProperty.Register(nameof(IsWorking), typeof(bool), typeof(OnlineActivationWindow), new PropertyMetadata(false));

        public OnlineActivationWindow(bool trial)
        {
            IsTrial = trial;
            Owner = Application.Current.MainWindow;
            InitializeComponent();
        }

        public bool IsTrial { get; }

        public string Key
        {
            get { return (string)GetValue(KeyProperty); }
            set { SetValue(KeyProperty, value); }
        }

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        public bool IsWorking
        {
            get { return (bool)GetValue(IsWorkingProperty); }
            set { SetValue(IsWorkingProperty, value); }
        }

        private async void _activate(object sender, RoutedEventArgs e)
        {
            if (IsWorking) return;
            IsWorking = true;
            Message = null;
            var result = await Request.Get<string>("activate", "trial", IsTrial.ToString().ToLower(), "key", Key,
                "device", DeviceInfo.ReadDevice().ID, "version", Env.Expand("$Version$"));
            IsWorking = false;
            if (result.IsSuccess)
                Message = result.Result;
            else if (!result.IsServerError)
                Message = Properties.Resources.Message_CantConnectServer;
            else
                Message = (int)result.StatusCode >= 500 ? Properties.Resources.Message_ServerSideError : Properties.Resources.Message_ActivationRefused;
        }
    }
}
