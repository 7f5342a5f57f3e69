// A stand-in for the outside library XRibbon, which no registry here serves; only the members this program calls.
using System.Windows.Controls;

namespace XRibbon
{
    /// <summary>The backstage: full-window pages picked from a strip on the left.</summary>
    public class XRibbonBackstage : TabControl
    {
        public XRibbonBackstage()
        {
            TabStripPlacement = Dock.Left;
        }
    }
}
