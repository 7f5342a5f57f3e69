/*
 * Grid column that exposes its inherited Tag through the ISheetColumn interface.
 */
namespace Exams.Views
{
    public partial class StaticSheetColumn : GridColumnBase, ISheetColumn
	{
		object ISheetColumn.Tag { get => Tag; set => Tag = value; }
		public StaticSheetColumn()
        {
			// Builds the column's content from its paired XAML markup.
			InitializeComponent();
        }
    }
}
