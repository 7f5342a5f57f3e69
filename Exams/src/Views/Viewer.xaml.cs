using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Exams.Views
{
    /// <summary>
    /// The host of an open document: it shows one of the document's sheets at a time, or the document's home
    /// page while no sheet is shown
    /// </summary>
    public partial class Viewer : UserControl, IMainWindowView
    {
        private static readonly DependencyPropertyKey FooterPropertyKey = DependencyProperty.RegisterReadOnly("Footer", typeof(UIElement), typeof(Viewer), new PropertyMetadata(null));
        public static readonly DependencyProperty FooterProperty = FooterPropertyKey.DependencyProperty;
        private static readonly DependencyPropertyKey TitlePropertyKey = DependencyProperty.RegisterReadOnly("Title", typeof(string), typeof(Viewer), new PropertyMetadata(null));
        public static readonly DependencyProperty TitleProperty = TitlePropertyKey.DependencyProperty;
        public static readonly DependencyProperty SheetProperty = DependencyProperty.Register("Sheet", typeof(SheetBase), typeof(Viewer), new PropertyMetadata(null, _sheetChanged));

        private readonly Document _document;
        private readonly AppHome _home;

        /// <summary>
        /// The message, when given, is shown on the document's home page
        /// </summary>
        internal Viewer(Document document, string message)
        {
            InitializeComponent();
            _document = document;
            _home = new AppHome(this, message);
            _host.Content = _home;
            DisplayRibbon = true;
            _setTitle();
        }

        public static Viewer Current { get; set; }

        public ObservableCollection<SheetBase> Sheets { get; } = new ObservableCollection<SheetBase>();

        /// <summary>
        /// The sheet shown
        /// </summary>
        public SheetBase Sheet
        {
            get { return (SheetBase)GetValue(SheetProperty); }
            private set { SetValue(SheetProperty, value); }
        }

        public Data.InstanceBase Instance => _document.Instance;

        /// <summary>
        /// False from the first change of the document until it is saved; a save (or save as) sets it,
        /// and the title follows the file's name
        /// </summary>
        public bool IsSaved { get => _isSaved; set { _isSaved = value; if (value) _setTitle(); } }
        private bool _isSaved = true;

        public bool DisplayRibbon { get; set; }

        /// <summary>
        /// The footer of the sheet shown
        /// </summary>
        public UIElement Footer => (UIElement)GetValue(FooterProperty);

        /// <summary>
        /// The file's name, or the class's name while the document has no file
        /// </summary>
        public string Title => (string)GetValue(TitleProperty);

        public void Switch(SheetBase sheet) => Sheet = sheet;

        public bool Switch(SheetType type) => Switch(type, null);

        /// <summary>
        /// Shows the first sheet of the type that shows what the parameter names (any sheet of the type when it
        /// is null); false when there is none
        /// </summary>
        public bool Switch(SheetType type, object param)
        {
            var sheet = Sheets.FirstOrDefault(x => x.Type == type && (param == null || x.Shows(param)));
            if (sheet == null) return false;
            Switch(sheet);
            return true;
        }

        public void SwitchToNewSheet(SheetBase sheet)
        {
            Sheets.Add(sheet);
            Switch(sheet);
        }

        public void Save()
        {
            IOManager.Save();
        }

        /// <summary>
        /// Disposes of the sheets and unloads the document
        /// </summary>
        public void Close()
        {
            Sheet = null;
            foreach (var sheet in Sheets) sheet.Dispose();
            Sheets.Clear();
            _document.Unload();
        }

        private void _setTitle()
        {
            SetValue(TitlePropertyKey, _document.FileState.IsFromFile ? Path.GetFileNameWithoutExtension(_document.FileState.FilePath) : _document.Instance.Name);
        }

        private static void _sheetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var viewer = (Viewer)d;
            // a sheet shown again shows the document as it is now
            (viewer.Sheet as IRefresh)?.Refresh();
            viewer._host.Content = (object)viewer.Sheet ?? viewer._home;
            viewer.SetValue(FooterPropertyKey, viewer.Sheet?.Footer);
        }
    }
}
