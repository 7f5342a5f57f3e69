/*
 * Holds a reference to the report card sheet it belongs to, stored as a dependency property so the
 * footer's XAML can bind to the sheet.
 */
namespace Exams.Views
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ReportCardSheetFooter.xaml
    /// </summary>
    public partial class ReportCardSheetFooter : UserControl
    {
        public static readonly DependencyProperty SheetProperty = DependencyProperty.Register(nameof(Sheet), typeof(ReportCardSheet), typeof(ReportCardSheetFooter));

        public ReportCardSheetFooter(ReportCardSheet sheet)
        {
            // Set before InitializeComponent so the sheet is already in place when the XAML loads.
            this.Sheet = sheet;
            this.InitializeComponent();
        }
        public ReportCardSheet Sheet
        {
            get { return (ReportCardSheet)this.GetValue(SheetProperty); }
            set { this.SetValue(SheetProperty, value); }
        }


        void _cancel_operation(object sender, RoutedEventArgs e)
        {

        }
    }
}
