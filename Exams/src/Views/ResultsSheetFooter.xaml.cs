/*
 * Footer control that is bound to the results sheet it belongs to. The sheet is passed in and
 * stored as a dependency property before the XAML loads.
 */
using System.Windows;
using System.Windows.Controls;
using Exams.Controls;

namespace Exams.Views
{
    public partial class ResultsSheetFooter : UserControl
    {
        public static readonly DependencyProperty SheetProperty =
            DependencyProperty.Register(
                name: "Sheet",
                propertyType: typeof(ResultsSheet),
                ownerType: typeof(ResultsSheetFooter),
                typeMetadata: new PropertyMetadata(null)
            );

        public ResultsSheetFooter(ResultsSheet sheet)
        {
            // Sheet is set before InitializeComponent, so the footer's XAML bindings to Sheet
            // already see the sheet when they first resolve.
            Sheet = sheet;
            InitializeComponent();
        }

        public ResultsSheet Sheet
        {
            get
            {
                return (ResultsSheet)GetValue(SheetProperty);
            }
            set
            {
                SetValue(SheetProperty, value);
            }
        }
    }
}
