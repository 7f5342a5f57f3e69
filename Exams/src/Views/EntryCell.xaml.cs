using Exams.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Exams.Views
{
    /// <summary>
    /// The score cell of a scores table. It shows the entry's value, an absence (NaN) as
    /// OverrideString, and opens an inline editor whose text is committed through History.
    /// </summary>
    public partial class EntryCell : UserControl
    {
        public static string OverrideString { get; } = "-";

        /// <summary>
        /// A score as the cell shows it: empty for no score, OverrideString for an absence
        /// </summary>
        public static string Format(double? value) => value == null ? string.Empty : double.IsNaN(value.Value) ? OverrideString : value.Value.ToString();

        public static readonly DependencyProperty EntryProperty =
            DependencyProperty.Register("Entry", typeof(EntryBase), typeof(EntryCell), new PropertyMetadata(null, _entryChanged));

        public EntryCell()
        {
            InitializeComponent();
        }

        public EntryBase Entry
        {
            get { return (EntryBase)GetValue(EntryProperty); }
            set { SetValue(EntryProperty, value); }
        }

        private static void _entryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var cell = d as EntryCell;
            if (e.OldValue is EntryBase old) old.PropertyChanged -= cell._entryPropertyChanged;
            if (e.NewValue is EntryBase entry) entry.PropertyChanged += cell._entryPropertyChanged;
            cell._show();
        }

        private void _entryPropertyChanged(object sender, PropertyChangedEventArgs e) => _show();

        private void _show()
        {
            var value = Entry?.Value;
            _text.Text = Format(value);
        }

        /// <summary>
        /// Opening shows the editor over the value with the shown text selected, so that a typed
        /// character replaces it; closing hides the editor without committing.
        /// </summary>
        public bool IsOpen
        {
            get { return _box.Visibility == Visibility.Visible; }
            set
            {
                if (value == IsOpen) return;
                if (value && Entry == null) return;
                _box.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                _text.Visibility = value ? Visibility.Hidden : Visibility.Visible;
                if (value)
                {
                    Write(_text.Text);
                    _box.UpdateLayout();
                    _box.Focus();
                }
            }
        }

        /// <summary>
        /// Puts the text in the open editor, selected; null clears it.
        /// </summary>
        public void Write(string text)
        {
            _box.Text = text ?? string.Empty;
            _box.SelectAll();
        }

        private void _box_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                _close();
                e.Handled = true;
            }
            else if (e.Key == Key.Enter || e.Key == Key.Tab)
            {
                // A refused text keeps the editor open, selected, for another try.
                if (_commit()) _close();
                else _box.SelectAll();
                e.Handled = true;
            }
        }

        private void _box_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (!IsOpen) return;
            _commit();
            IsOpen = false;
        }

        /// <summary>
        /// Empty text clears the score, OverrideString marks the student absent (NaN), and a number
        /// between 0 and the module's ceiling sets it; any other text is refused.
        /// </summary>
        private bool _commit()
        {
            var text = _box.Text.Trim();
            double? value;
            if (text.Length == 0) value = null;
            else if (text == OverrideString) value = double.NaN;
            else if (Master.TryParse(text, out double v) && v >= 0 && v <= ((Entry as ModuleEntry)?.Module.Ceiling ?? double.MaxValue)) value = v;
            else return false;

            if (!Equals(value, Entry.Value))
                History.Execute(new EditCommand<EntryBase>(Entry, new Dictionary<string, object> { { "Value", value } }));
            return true;
        }

        /// <summary>
        /// Hides the editor and gives the keyboard back to the grid cell, so the table keys work again.
        /// </summary>
        private void _close()
        {
            IsOpen = false;
            DependencyObject parent = this;
            while (parent != null && !(parent is DataGridCell))
                parent = VisualTreeHelper.GetParent(parent);
            (parent as DataGridCell)?.Focus();
        }
    }
}
