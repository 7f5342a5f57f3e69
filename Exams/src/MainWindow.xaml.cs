/*
 * Hosts the main ribbon window of the exams application. It restores and saves the window's bounds
 * through application settings. It links the undo, redo, save and close handlers to the active
 * sheet's history and to IOManager, and uses SpacesCommand to open or switch to one sheet per
 * kind. On load it places the ribbon's backstage and quick access toolbar into template parts,
 * then either shows the home backstage or opens the file it was given. Closing first asks
 * IOManager to close the active file and is cancelled if that fails; once closed, the window
 * commits session info and shuts down the application.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Exams.Commands;
using Exams.Views;

using XRibbon;

namespace Exams
{
    public partial class MainWindow
    {
        #region Enum
        /// <summary>
        /// OpenBackstage finds items by comparing each backstage item's Tag string with the
        /// member's name, so these names must match the tags.
        /// </summary>
        internal enum BackstageTabs
        {
            Informations = 0, Account = 1, Home = 2
        }
        #endregion
        #region Dependency properties
        public static readonly DependencyProperty BackstageModelProperty = DependencyProperty.Register("BackstageModel", typeof(BackstageModel), typeof(MainWindow), new PropertyMetadata(null));
        public static readonly DependencyProperty IsHomeProperty = DependencyProperty.Register("IsHome", typeof(bool), typeof(MainWindow), new PropertyMetadata(true));
        public static readonly DependencyProperty ViewProperty = DependencyProperty.Register("View", typeof(IMainWindowView), typeof(MainWindow), new PropertyMetadata(null));
        public static readonly DependencyProperty BannerProperty = DependencyProperty.Register("Banner", typeof(UIElement), typeof(MainWindow), new PropertyMetadata(null));
        public static readonly DependencyProperty SpacesCommandProperty = DependencyProperty.Register("SpacesCommand", typeof(ICommand), typeof(XRibbonWindow), new PropertyMetadata(null));
        public static readonly DependencyProperty DisplayUserInfoProperty = DependencyProperty.Register("DisplayUserInfo", typeof(bool), typeof(MainWindow), new PropertyMetadata(true));
        #endregion
        #region Overridden Methods
        /// <summary>
        /// Whenever IsBackstageOpened becomes false, the backstage selection returns to its first
        /// item and the home setup view is cleared, so the next opening starts on that first item
        /// rather than where the user left off.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            //If the backstage has been closed, set the information tab to be displayed when the user reopen backstage.
            if (e.Property == IsBackstageOpenedProperty && !(bool)e.NewValue)
            {
                XRibbonBackstage main = XRibbon.XRibbon.GetBackstage(Ribbon);
                main.SelectedItem = main.Items[0];
                _appHome.SetupView = null;
            }
        }
        #endregion

        #region New Constructor
        /// <summary>
        /// location stays null here, so MainWindow_Loaded shows the home backstage instead of
        /// opening a file.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            BackstageModel = new BackstageModel();
            Initialize();
        }
        /// <summary>
        /// The path is stored before anything else so that MainWindow_Loaded, which runs later,
        /// sees a non-null location and opens that file.
        /// </summary>
        public MainWindow(string path)
        {
            this.location = path;
            BackstageModel = new BackstageModel();
            Initialize();
            InitializeComponent();
        }
        #endregion
        #region Methods & Functions
        /// <summary>
        /// Subscribes the lifecycle and key handlers, then applies saved bounds; each stored value
        /// is applied only if isValidDistance accepts it, and maximized state is restored last.
        /// </summary>
        private void Initialize()
        {
            _setCommands();
            Loaded += MainWindow_Loaded;
            Closing += MainWindow_Closing;
            Closed += MainWindow_Closed;
            KeyDown += MainWindow_KeyDown;

            if (isValidDistance(Properties.Settings.Default.Width))
                this.Width = Properties.Settings.Default.Width;

            if (isValidDistance(Properties.Settings.Default.Height))
                this.Height = Properties.Settings.Default.Height;

            if (isValidDistance(Properties.Settings.Default.PositionY))
                this.Top = Properties.Settings.Default.PositionY;

            if (isValidDistance(Properties.Settings.Default.PositionX))
                this.Left = Properties.Settings.Default.PositionX;

            if (Properties.Settings.Default.IsMaximized)
                WindowState = WindowState.Maximized;
        }
        private void _setCommands()
        {
            // The command parameter is a sheet name that _openSheet maps to a sheet type.
            this.SpacesCommand = new BasicCommand(_openSheet, null);
        }
        private void _openSheet(object obj)
        {
            // A name matching no case does nothing; a null parameter also matches no case, while a
            // non-string parameter makes the cast throw.
            switch((string)obj)
            {
                case "Input":
                    this.SwitchOrNew<InputSheet>();
                    break;
                case "Students":
                    this.SwitchOrNew<StudentsSheet>();
                    break;
                case "Results":
                    this.SwitchOrNew<ResultsSheet>();
                    break;
                case "ReportCard":
                    this.SwitchOrNew<ReportCardSheet>();
                    break;
                case "Control":
                    this.SwitchOrNew<ControlSheet>();
                    break;
            }
        }
        /// <summary>
        /// An existing sheet counts only if its runtime type is exactly T, so subclasses of T do
        /// not match; this means at most one sheet of each type is created through this path. The
        /// lookup relies on View being a Viewer.
        /// </summary>
        internal void SwitchOrNew<T>() where T:SheetBase,new()
        {
            SheetBase sheet = ((this.View as Viewer).Sheets).FirstOrDefault(x=>typeof(T) == x.GetType());
            if(sheet == null)
                (this.View as Viewer).SwitchToNewSheet(new T());
            else
                (this.View as Viewer).Switch(sheet);
        }
        /// <summary>
        /// Re-evaluated on every access, this gives null when View is not a Viewer or has no
        /// current sheet.
        /// </summary>
        private History _history => (this.View as Viewer)?.Sheet?.History;
        private void _undo(object sender, ExecutedRoutedEventArgs e) => _history.Undo();
        private void _redo(object sender, ExecutedRoutedEventArgs e) => _history.Redo();
        /// <summary>
        /// Comparing with true turns a null history into false, so undo and redo stay disabled
        /// while no sheet is open.
        /// </summary>
        private void _canUndo(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = _history?.CanUndo == true;
        private void _canRedo(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = _history?.CanRedo == true;
        private void _hasFile(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = Viewer.Current != null;
        private void _save(object sender, ExecutedRoutedEventArgs e) => Viewer.Current.Save();
        private void _saveAs(object sender, ExecutedRoutedEventArgs e) => IOManager.SaveAs();
        private void _close(object sender, ExecutedRoutedEventArgs e) => IOManager.CloseActiveFile();
        /// <summary>
        /// Template parts can only be looked up once the template is applied, which is why the
        /// backstage and toolbar are hosted here and not in a constructor.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            //Set remaining values.
            Ribbon = MainRibbon;
            Ribbon.Window = this;

            var backstageHost = GetTemplateChild("PART_Backstage") as Grid;
            var quickAccessToolBarHost = GetTemplateChild("PART_QuickAccessToolBar") as Grid;
            backstageHost.Children.Add(XRibbon.XRibbon.GetBackstage(Ribbon));
            quickAccessToolBarHost.Children.Add(XRibbon.XRibbon.GetQuickAccessToolBar(Ribbon));

            if (location == null)
            {
                // With no file to open, the backstage cannot be dismissed, so the user starts from
                // the home screen.
                CanDismissBackstage = false;
                this.ShowHome();
            }
            else
            {
                IOManager.OpenFile(this.location);
                this.IsBackstageOpened = false;
            }
            //Manage all ribbon tab visibility changing.
            (Ribbon.Items.Cast<XRibbonTab>()).ToList().ForEach(x => {
                x.IsVisibleChanged += RibbonTab_IsVisibleChanged;
            });
        }
        private void RibbonTab_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Any tab's visibility change selects the first visible tab in item order, e.g. if A
            // is hidden while B and C are visible, B is selected; with no visible tab, _home is
            // selected.
            var visibles_tabs = Ribbon.Items.Cast<XRibbonTab>().Where(x => x.Visibility == Visibility.Visible).ToArray();
            if(visibles_tabs.Any())
                visibles_tabs[0].IsSelected = true;
            else
                _home.IsSelected = true;
        }

        /// <summary>
        /// The item is chosen by tag, e.g. BackstageTabs.Home selects the item tagged "Home"; if no
        /// tag matches, FirstOrDefault leaves SelectedItem null.
        /// </summary>
        internal void OpenBackstage(BackstageTabs tab, bool showBackButton = true)
        {
            XRibbon.XRibbonBackstage main = XRibbon.XRibbon.GetBackstage(Ribbon);
            this.IsBackstageOpened = true;
            this.CanDismissBackstage = showBackButton;
            main.SelectedItem = main.Items.Cast<XBackstageItem>().FirstOrDefault(x => (string)x.Tag == tab.ToString());
        }
        #endregion
        public BackstageModel BackstageModel
        {
            get { return (BackstageModel)GetValue(BackstageModelProperty); }
            set { SetValue(BackstageModelProperty, value); }
        }

        /// <summary>
        /// The showBackButton default of true is overridden with false after opening, so Escape
        /// cannot leave the home screen.
        /// </summary>
        public void ShowHome()
        {
            OpenBackstage(BackstageTabs.Home);
            this.CanDismissBackstage = false;
            _appHome.SetupView = null;
        }

        public bool IsHome
        {
            get { return (bool)GetValue(IsHomeProperty); }
            private set { SetValue(IsHomeProperty, value); }
        }

        /// <summary>
        /// Raised after the base class handles content rendering; handlers take no arguments.
        /// </summary>
        public event Action Rendered;
        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            if (Rendered != null)
                Rendered();
        }

        /// <summary>
        /// Set only by the path constructor; its null or non-null value decides what
        /// MainWindow_Loaded does.
        /// </summary>
        private string location { get; }


        private void MainWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape closes the backstage only with no modifier keys and only when dismissal is
            // allowed; on the screen shown by ShowHome it does nothing.
            if(e.Key == Key.Escape && Keyboard.Modifiers == ModifierKeys.None)
            {
                if (this.IsBackstageOpened && this.CanDismissBackstage)
                    this.IsBackstageOpened = false;
            }
        }
        private void MainWindow_Closed(object sender, EventArgs e)
        {
            // Shutting down explicitly makes closing this window end the application, after the
            // session info is committed.
            Application.Running.SessionInfo.Commit(false);
            System.Windows.Application.Current.Shutdown();
        }
        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            // CloseActiveFile is called only while a file is open; if it returns false, the close
            // is cancelled and the settings below are not saved.
            if (Viewer.Current != null && !IOManager.CloseActiveFile())
            {
                e.Cancel = true;
                return;
            }
            // RestoreBounds holds the normal-state size and position even while maximized, so a
            // maximized window saves its restored bounds with IsMaximized true, and Initialize
            // re-applies them in that order.
            Properties.Settings.Default.Height = this.RestoreBounds.Height;
            Properties.Settings.Default.Width = this.RestoreBounds.Width;
            Properties.Settings.Default.PositionX = this.RestoreBounds.Left;
            Properties.Settings.Default.PositionY = this.RestoreBounds.Top;
            Properties.Settings.Default.IsMaximized = this.WindowState == WindowState.Maximized;
            Properties.Settings.Default.Save();
        }


        /// <summary>
        /// NaN fails both comparisons and is rejected along with the infinities; any finite value
        /// passes, e.g. -50 or 0.
        /// </summary>
        private bool isValidDistance(double x)
        {
            return x > Double.NegativeInfinity &&
                x < Double.PositiveInfinity;
        }



        /// <summary>
        /// SwitchOrNew and _history cast this value to Viewer, so other view types disable undo and
        /// redo and make sheet switching throw.
        /// </summary>
        public IMainWindowView View
        {
            get { return (IMainWindowView)GetValue(ViewProperty); }
            set { SetValue(ViewProperty, value); }
        }

        public UIElement Banner
        {
            get { return (UIElement)GetValue(BannerProperty); }
            set { SetValue(BannerProperty, value); }
        }

        public ICommand SpacesCommand
        {
            get { return (ICommand)GetValue(SpacesCommandProperty); }
            set { SetValue(SpacesCommandProperty, value); }
        }

        public bool DisplayUserInfo
        {
            get { return (bool)GetValue(DisplayUserInfoProperty); }
            set { SetValue(DisplayUserInfoProperty, value); }
        }
    }
}
