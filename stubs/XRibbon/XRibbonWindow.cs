// A stand-in for the outside library XRibbon, which no registry here serves; only the members this program calls.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;

namespace XRibbon
{
    /// <summary>
    /// A window whose template has a top bar (a button opening the backstage and the quick access
    /// tool bar host PART_QuickAccessToolBar), the content, and over it, while IsBackstageOpened
    /// is true, the backstage host PART_Backstage with a back button shown when CanDismissBackstage.
    /// </summary>
    public class XRibbonWindow : Window
    {
        public static readonly DependencyProperty IsBackstageOpenedProperty = DependencyProperty.Register(nameof(IsBackstageOpened), typeof(bool), typeof(XRibbonWindow), new PropertyMetadata(false));
        public static readonly DependencyProperty CanDismissBackstageProperty = DependencyProperty.Register(nameof(CanDismissBackstage), typeof(bool), typeof(XRibbonWindow), new PropertyMetadata(true));

        public XRibbonWindow()
        {
            var bar = new FrameworkElementFactory(typeof(DockPanel));
            bar.SetValue(DockPanel.DockProperty, Dock.Top);
            bar.AppendChild(Button("\u2630", OpenBackstage, null));
            bar.AppendChild(Part("PART_QuickAccessToolBar"));

            var content = new FrameworkElementFactory(typeof(AdornerDecorator));
            content.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));

            var backstage = new FrameworkElementFactory(typeof(DockPanel));
            backstage.SetResourceReference(Panel.BackgroundProperty, SystemColors.WindowBrushKey);
            backstage.SetValue(VisibilityProperty, Visible(IsBackstageOpenedProperty));
            backstage.AppendChild(Button("\u2190", CloseBackstage, Visible(CanDismissBackstageProperty)));
            backstage.AppendChild(Part("PART_Backstage"));

            var body = new FrameworkElementFactory(typeof(Grid));
            body.AppendChild(content);
            body.AppendChild(backstage);

            var root = new FrameworkElementFactory(typeof(DockPanel));
            root.SetValue(Panel.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            root.AppendChild(bar);
            root.AppendChild(body);
            Template = new ControlTemplate(typeof(XRibbonWindow)) { VisualTree = root };
        }

        public bool IsBackstageOpened
        {
            get { return (bool)GetValue(IsBackstageOpenedProperty); }
            set { SetValue(IsBackstageOpenedProperty, value); }
        }

        public bool CanDismissBackstage
        {
            get { return (bool)GetValue(CanDismissBackstageProperty); }
            set { SetValue(CanDismissBackstageProperty, value); }
        }

        public XRibbon Ribbon { get; set; }

        void OpenBackstage(object sender, RoutedEventArgs e)
        {
            IsBackstageOpened = true;
        }

        void CloseBackstage(object sender, RoutedEventArgs e)
        {
            IsBackstageOpened = false;
        }

        static FrameworkElementFactory Part(string name)
        {
            return new FrameworkElementFactory(typeof(Grid), name);
        }

        static TemplateBindingExtension Visible(DependencyProperty property)
        {
            return new TemplateBindingExtension(property) { Converter = new BooleanToVisibilityConverter() };
        }

        FrameworkElementFactory Button(string text, RoutedEventHandler click, TemplateBindingExtension visibility)
        {
            var button = new FrameworkElementFactory(typeof(Button));
            button.SetValue(DockPanel.DockProperty, Dock.Left);
            button.SetValue(ContentControl.ContentProperty, text);
            button.SetValue(PaddingProperty, new Thickness(8, 2, 8, 2));
            button.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Left);
            button.SetValue(VerticalAlignmentProperty, VerticalAlignment.Top);
            if (visibility != null)
                button.SetValue(VisibilityProperty, visibility);
            button.AddHandler(ButtonBase.ClickEvent, click);
            return button;
        }
    }
}
