// A stand-in for the outside library XRibbon, which no registry here serves; only the members this program calls.
using System.Windows.Controls;

namespace XRibbon
{
    /// <summary>A tab of the ribbon.</summary>
    public class XRibbonTab : TabItem
    {
    }
}
