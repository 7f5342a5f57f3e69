/*
 * Presents a choice among options for one form item, with the same title and bracketed-flag split
 * as the range element. Changes reported by the inner _sel control are forwarded as ValueChanged.
 * The value handed to the form is the Value unwrapped from the selected ObjectEncapsulator, which
 * the optional item predicate then checks.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Exams.Views.InputFormsElements
{
    /// <summary>
    /// Логика взаимодействия для InputSelectionElement.xaml
    /// </summary>
    public partial class InputSelectionElement : UserControl, IInputFormElement
    {
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(InputSelectionElement), new PropertyMetadata(null));

        public static readonly DependencyProperty ItemProperty =
            DependencyProperty.Register("Item", typeof(InputFormItem), typeof(InputSelectionElement), new PropertyMetadata(null));

        /// <summary>
        /// These are plain properties set once in the constructor, unlike the dependency properties
        /// of the range element.
        /// </summary>
        public bool HasFlag { get; }
        public string Title { get; }
        public string Flag { get; }


        public event Action<IInputFormElement> ValueChanged;

        public InputSelectionElement(InputFormItem item)
        {
            HasFlag = item.Title.Contains("[") && item.Title.Contains("]");

            Title = item.Title;
            if (HasFlag)
            {
                int s = item.Title.IndexOf('[');
                int e = item.Title.IndexOf(']');

                Flag = item.Title.Substring(s + 1, e - s - 1);
                Title = item.Title.Substring(0, s);
            }

            // Must run before the subscription below, because _sel is created by the generated
            // component initialisation.
            InitializeComponent();

            Item = item;
            _sel.SelectionChanged += _sel_SelectionChanged;
            // Seeds the selection with the item's default, which GetValue later treats as an
            // ObjectEncapsulator.
            SelectedItem = item.Default;
        }

        private void _sel_SelectionChanged(object sender, object newValue)
        {
            ValueChanged?.Invoke(this);
        }

        public bool IsValidValue()
        {
            // An item without a predicate accepts any selection.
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
            get => (InputFormItem) GetValue(ItemProperty);
            set => SetValue(ItemProperty, value);
        }

        public void RequestFocus()
        {
            _sel.Focus();
        }

        public object GetValue()
        {
            return (SelectedItem as ObjectEncapsulator).Value;
        }

        public void ClearValue()
        {
        }
    }
}
