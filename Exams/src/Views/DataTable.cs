using System.Windows;

namespace Exams.Views
{
    /// <summary>
    /// Owns the attached property that tells which kind of cells a column of a scores table hosts,
    /// e.g. local:DataTable.CellType="Entry" on the column whose cells are editable entries.
    /// </summary>
    public static class DataTable
    {
        public static readonly DependencyProperty CellTypeProperty =
            DependencyProperty.RegisterAttached("CellType", typeof(CellType), typeof(DataTable), new PropertyMetadata(CellType.None));

        public static CellType GetCellType(DependencyObject column)
        {
            return (CellType)column.GetValue(CellTypeProperty);
        }

        public static void SetCellType(DependencyObject column, CellType value)
        {
            column.SetValue(CellTypeProperty, value);
        }
    }
}
