/*
 * Hosts one text box for a form item and splits a bracketed tag out of the item's title when it is
 * built. Each edit is checked through the item's Check and its optional Predicate. The result goes
 * into IsError, and then ValueChanged is raised.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Exams.Views.InputFormsElements
{
    /// <summary>
    /// Логика взаимодействия для InputBoxElement.xaml
    /// </summary>
    public partial class InputBoxElement : UserControl, IInputFormElement
    {
        public static readonly DependencyProperty ItemProperty =
            DependencyProperty.Register("Item", typeof(InputFormItem), typeof(InputBoxElement));

        public static readonly DependencyProperty IsErrorProperty =
            DependencyProperty.Register("IsError", typeof(bool), typeof(InputBoxElement), new PropertyMetadata(false));

        /// <summary>
        /// Title and Flag are get-only, so they are fixed here. For the title "Score [pts]", a is 6
        /// and b is 10, which gives Flag "pts" and Title "Score " with its trailing space.
        /// </summary>
        public InputBoxElement(InputFormItem item)
        {
            HasFlag = item.Title.Contains("[") && item.Title.Contains("]");
            Title = item.Title;
            if (HasFlag)
            {
                int a = item.Title.IndexOf('[');
                int b = item.Title.IndexOf(']');
                Flag = item.Title.Substring(a + 1, b - a - 1);
                Title = item.Title.Substring(0, a);
            }
            InitializeComponent();
            // Item is assigned before the text because setting the text can raise TextChanged, and
            // that handler reads Item.
            Item = item;
            _box.Text = (Item.Default ?? string.Empty).ToString();
        }

        public void ClearValue()
        {
            _box.Text = string.Empty;
        }

        /// <summary>
        /// The predicate receives the value converted by Item.GetValue, not the raw text, and it
        /// runs only when Check passes.
        /// </summary>
        public bool IsValidValue()
        {
            if (Item.Predicate == null)
                return Item.Check(_box.Text);
            return Item.Check(_box.Text) && Item.Predicate.Invoke(GetValue());
        }

        /// <summary>
        /// IsError is updated before ValueChanged fires, so listeners see the current validity.
        /// </summary>
        private void _textChanged(object sender, TextChangedEventArgs e)
        {
            IsError = !IsValidValue();
            ValueChanged?.Invoke(this);
        }

        public event Action<IInputFormElement> ValueChanged;

        public object GetValue() => Item.GetValue(_box.Text);

        public void RequestFocus()
        {
            _box.Focus();
            _box.SelectAll();
        }

        public InputFormItem Item
        {
            get => (InputFormItem)GetValue(ItemProperty);
            set => SetValue(ItemProperty, value);
        }

        public bool IsError
        {
            get => (bool)GetValue(IsErrorProperty);
            set => SetValue(IsErrorProperty, value);
        }

        public string Flag { get; }
        public bool HasFlag { get; }
        public string Title { get; }
    }
}
