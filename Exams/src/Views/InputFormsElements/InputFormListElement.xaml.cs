/*
 * Presents the choices of an InputFormItem in a list, starting from the item's Default, and raises
 * ValueChanged on each selection change so the owning form can read and check the new value. The
 * value read back is the Value of the selected ObjectEncapsulator. Validation passes that value to
 * the item's Predicate.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Exams.Views.InputFormsElements
{
    /// <summary>
    /// Shows the choices of an input form item as a list
    /// </summary>
    public partial class InputFormListElement : UserControl, IInputFormElement
    {
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(InputFormListElement), new PropertyMetadata(null));

        public static readonly DependencyProperty ItemProperty =
            DependencyProperty.Register("Item", typeof(InputFormItem), typeof(InputFormListElement), new PropertyMetadata(null));

        public InputFormListElement(InputFormItem item)
        {
            InitializeComponent();

            Item = item;
            // Item must be non-null here, since its Default is read.
            SelectedItem = item.Default;
        }

        public event Action<IInputFormElement> ValueChanged;

        private void _list_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ValueChanged?.Invoke(this);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public InputFormItem Item
        {
            get => (InputFormItem) GetValue(ItemProperty);
            set => SetValue(ItemProperty, value);
        }

        public bool IsValidValue()
        {
            // With no predicate, any value counts as valid, including null.
            if (Item.Predicate == null) return true;
            return Item.Predicate(GetValue());
        }

        /// <summary>
        /// Null when nothing is selected or when the selected object is not an ObjectEncapsulator.
        /// </summary>
        public object GetValue() => (SelectedItem as ObjectEncapsulator)?.Value;

        public void ClearValue()
        {
        }

        public void RequestFocus()
        {
            _list.Focus();
        }
    }
}
