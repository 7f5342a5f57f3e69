/*
 * A WPF control that shows one InputFormItem as a selection list and reports changes through
 * ValueChanged. The constructor splits an optional bracketed flag out of the item's title, builds
 * the XAML tree, hooks the selector's change event, then applies the item's default. Validation
 * and GetValue both work on the value unwrapped from the current selection.
 */
using Exams.Data;
using Exams.Views;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Exams.ViewModels
{
    /// <summary>
    /// Логика взаимодействия для InputFormComboBoxElement.xaml
    /// </summary>
    public partial class InputFormComboBoxElement : UserControl, IInputFormElement
    {
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register(
                nameof(SelectedItem),
                typeof(object),
                typeof(InputFormComboBoxElement)
            );
        public static readonly DependencyProperty ItemProperty =
            DependencyProperty.Register(nameof(Item), typeof(InputFormItem), typeof(InputFormComboBoxElement));

        public InputFormComboBoxElement(InputFormItem item)
        {
            // Both brackets only need to appear somewhere in the title; their order is not checked
            // here.
            HasFlag = item.Title.Contains("[") && item.Title.Contains("]");
            Title = item.Title;

            if (HasFlag)
            {
                int leftPartIndex = item.Title.IndexOf('[');
                int rightPartIndex = item.Title.IndexOf(']');

                // The first '[' and first ']' are used: "Group [A]" gives Flag "A" and Title
                // "Group ", with the trailing space kept.
                Flag = item.Title.Substring(leftPartIndex + 1, rightPartIndex - leftPartIndex - 1);
                Title = item.Title.Substring(0, leftPartIndex);
            }

            // This must come before the subscription below, because _sel is created by the XAML.
            InitializeComponent();

            Item = item;
            _sel.SelectionChanged += _sel_SelectionChanged;
            SelectedItem = item.Default;
        }

        private void _sel_SelectionChanged(object sender, object newValue)
        {
            ValueChanged?.Invoke(this);
        }

        public bool HasFlag { get; }
        public string Title { get; }
        public string Flag { get; }

        public event Action<IInputFormElement> ValueChanged;

        public bool IsValidValue()
        {
            // An item without a predicate accepts any selection, including none.
            if (Item.Predicate == null) return true;

            return Item.Predicate(GetValue());
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public InputFormItem Item
        {
            get => (InputFormItem)GetValue(ItemProperty);
            set => SetValue(ItemProperty, value);
        }

        public void RequestFocus()
        {
            _sel.Focus();
        }

        /// <summary>
        /// Yields null when nothing is selected or the selection is not an ObjectEncapsulator.
        /// </summary>
        public object GetValue() => (SelectedItem as ObjectEncapsulator)?.Value;
        public void ClearValue()
        {
        }
    }
}
