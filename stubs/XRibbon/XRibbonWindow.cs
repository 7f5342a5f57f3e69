// A stand-in for the outside library XRibbon, which no registry here serves; only the members this program calls.
using System.Windows;

namespace XRibbon
{
    /// <summary>
    /// A window with a backstage: IsBackstageOpened shows it, CanDismissBackstage lets the user close it. The
    /// program's window template places the backstage host PART_Backstage and the quick access tool bar host
    /// PART_QuickAccessToolBar.
    /// </summary>
    public class XRibbonWindow : Window
    {
        public static readonly DependencyProperty IsBackstageOpenedProperty = DependencyProperty.Register(nameof(IsBackstageOpened), typeof(bool), typeof(XRibbonWindow), new PropertyMetadata(false));
        public static readonly DependencyProperty CanDismissBackstageProperty = DependencyProperty.Register(nameof(CanDismissBackstage), typeof(bool), typeof(XRibbonWindow), new PropertyMetadata(true));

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
    }
}
