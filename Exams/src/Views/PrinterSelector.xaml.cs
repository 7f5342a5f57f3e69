/*
 * Dialog that lists print queues from the local PrintServer and reports the chosen one in Printer.
 * When onlyConnected is true, queues whose names begin with any BLOCKED entry are hidden.
 * Selecting a queue sets Printer, double-clicking also closes the dialog, and Cancel clears
 * Printer before closing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Exams.Views
{
    /// <summary>
    /// Interaction logic for PrinterSelector.xaml
    /// </summary>
    public partial class PrinterSelector : Window
    {
        /// <summary>
        /// Identifies the <see cref="Printers"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PrintersProperty = DependencyProperty.Register(
            "Printers", typeof(IEnumerable<PrintQueue>), typeof(PrinterSelector),
            new PropertyMetadata(null));

        /// <summary>
        /// Matched as case-insensitive name prefixes. For example, a queue named "Fax (2)"
        /// lowercases to "fax (2)" and is hidden.
        /// </summary>
        private string[] BLOCKED = new string[] { "Microsoft Print To PDF", "send to onenote", "fax", "foxit reader PDF", "microsoft xps document" };

        public PrinterSelector(bool onlyConnected = false) {
            Owner = App.Current.MainWindow;
            InitializeComponent();

            if(!onlyConnected)
                Printers = new PrintServer().GetPrintQueues();
            else {
                var printers = new PrintServer().GetPrintQueues();
                // The filter is a deferred query, so it runs when the ListView enumerates
                // Printers.
                Printers = printers
                    .Where(x => !BLOCKED.Where(y => x.Name.ToLower().StartsWith(y.ToLower())).Any());
            }
        }

        public IEnumerable<PrintQueue> Printers
        {
            get { return (IEnumerable<PrintQueue>)GetValue(PrintersProperty); }
            set { SetValue(PrintersProperty, value); }
        }

        public PrintQueue Printer
        {
            get;
            private set;
        }

        private void _printer_selected(object sender, SelectionChangedEventArgs e)
        {
            Printer = View.SelectedItem as PrintQueue;
        }

        private void View_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Printer = View.SelectedItem as PrintQueue;
            Close();
        }

        private void _closeW(object sender, RoutedEventArgs e)
        {
            Printer = null;
            Close();
        }

        /// <summary>
        /// Escape closes the dialog without clearing Printer, so any queue selected so far is kept.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape && Keyboard.Modifiers == ModifierKeys.None)
                Close();
        }
    }
}
