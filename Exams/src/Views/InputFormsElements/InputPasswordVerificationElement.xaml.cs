/*
 * Wraps a single password box for a form item, filled from the item's default, or left empty when
 * the default is null. Every password change runs the item's Check and optional Predicate again,
 * stores a failure in IsError, then raises ValueChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Exams.Views.InputFormsElements
{
    /// <summary>
    /// Логика взаимодействия для InputPasswordVerificationElement.xaml
    /// </summary>
    public partial class InputPasswordVerificationElement : UserControl, IInputFormElement
    {
        public static readonly DependencyProperty ItemProperty =
            DependencyProperty.Register("Item", typeof(InputFormItem), typeof(InputPasswordVerificationElement));

        public static readonly DependencyProperty IsErrorProperty =
            DependencyProperty.Register("IsError", typeof(bool), typeof(InputPasswordVerificationElement), new PropertyMetadata(false));

        public InputPasswordVerificationElement(InputFormItem item)
        {
            InitializeComponent();
            Item = item;
            // Setting the password can raise PasswordChanged, so validation and ValueChanged may
            // run here, using the Item assigned just above.
            _box.Password = (Item.Default ?? string.Empty).ToString();
        }

        /// <summary>
        /// When the box held text, clearing it raises PasswordChanged, so the emptied value is
        /// checked again and reported to listeners.
        /// </summary>
        public void ClearValue()
        {
            _box.Password = string.Empty;
        }

        /// <summary>
        /// The predicate sees the value converted by Item.GetValue rather than the raw password,
        /// and it is skipped when Check fails.
        /// </summary>
        public bool IsValidValue()
        {
            if (Item.Predicate == null)
                return Item.Check(_box.Password);
            return Item.Check(_box.Password) && Item.Predicate.Invoke(GetValue());
        }

        public event Action<IInputFormElement> ValueChanged;

        public object GetValue() => Item.GetValue(_box.Password);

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

        private void _textChanged(object sender, RoutedEventArgs e)
        {
            IsError = !IsValidValue();
            ValueChanged?.Invoke(this);
        }
    }
}
