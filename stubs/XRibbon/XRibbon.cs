// A stand-in for the outside library XRibbon, which no registry here serves; only the members this program calls.
using System.Windows;
using System.Windows.Controls;

namespace XRibbon
{
    /// <summary>
    /// The ribbon's tab strip; its items are XRibbonTabs. The attached Backstage and
    /// QuickAccessToolBar are made empty on first read when nothing set them.
    /// </summary>
    public class XRibbon : TabControl
    {
        public static readonly DependencyProperty BackstageProperty = DependencyProperty.RegisterAttached("Backstage", typeof(XRibbonBackstage), typeof(XRibbon), new PropertyMetadata(null));
        public static readonly DependencyProperty QuickAccessToolBarProperty = DependencyProperty.RegisterAttached("QuickAccessToolBar", typeof(UIElement), typeof(XRibbon), new PropertyMetadata(null));

        public Window Window { get; set; }

        public static XRibbonBackstage GetBackstage(XRibbon ribbon)
        {
            if (ribbon.GetValue(BackstageProperty) == null)
                SetBackstage(ribbon, new XRibbonBackstage());
            return (XRibbonBackstage)ribbon.GetValue(BackstageProperty);
        }

        public static void SetBackstage(XRibbon ribbon, XRibbonBackstage value)
        {
            ribbon.SetValue(BackstageProperty, value);
        }

        public static UIElement GetQuickAccessToolBar(XRibbon ribbon)
        {
            if (ribbon.GetValue(QuickAccessToolBarProperty) == null)
                SetQuickAccessToolBar(ribbon, new StackPanel { Orientation = Orientation.Horizontal });
            return (UIElement)ribbon.GetValue(QuickAccessToolBarProperty);
        }

        public static void SetQuickAccessToolBar(XRibbon ribbon, UIElement value)
        {
            ribbon.SetValue(QuickAccessToolBarProperty, value);
        }
    }
}
