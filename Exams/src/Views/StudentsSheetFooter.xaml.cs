/*
 * Footer control for a StudentsSheet. The owning sheet is passed in and stored as the bindable
 * Sheet property before InitializeComponent runs, so it is already set when the XAML content is
 * created.
 */
using System.Windows;
using System.Windows.Controls;

namespace Exams.Views
{
	/// <summary>
	/// Interaction logic for StudentsSheetFooter.xaml
	/// </summary>
	public partial class StudentsSheetFooter : UserControl
    {
		public static readonly DependencyProperty SheetProperty = DependencyProperty.Register(nameof(Sheet), typeof(StudentsSheet), typeof(StudentsSheetFooter));
		public StudentsSheet Sheet
		{
			get { return (StudentsSheet)GetValue(SheetProperty); }
			set { SetValue(SheetProperty, value); }
		}
		public StudentsSheetFooter(StudentsSheet sheet)
        {
            Sheet = sheet;

            InitializeComponent();
        }
}
}
