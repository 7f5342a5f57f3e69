using System.Windows.Controls;

namespace Exams.Views
{
    /// <summary>
    /// Base of the columns of a results sheet, with the state that ISheetColumn asks for.
    /// </summary>
    public class GridColumnBase : UserControl
    {
        public bool IsSelected { get; set; }

        public bool Hideable { get; set; }

        public bool IsSorted { get; set; }

        public ColumnFlags Flags { get; protected set; }

        public CellType Type { get; protected set; }
    }
}
