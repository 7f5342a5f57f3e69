/*
 * Holds a password and its confirmation in two boxes tied to one form item. The value is valid
 * only when the first password passes the item's Check and both boxes match. Each box's change
 * handler updates its own error flag and raises ValueChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Exams.Views.InputFormsElements
{
    /// <summary>
    /// Логика взаимодействия для InputPasswordElement.xaml
    /// </summary>
    public partial class InputPasswordElement : UserControl, IInputFormElement
    {
        public static readonly DependencyProperty IsErrorProperty =
            DependencyProperty.Register("IsError", typeof(bool), typeof(InputPasswordElement), new PropertyMetadata(false));
        public static readonly DependencyProperty IsError2Property =
            DependencyProperty.Register("IsError2", typeof(bool), typeof(InputPasswordElement), new PropertyMetadata(false));
        public InputPasswordElement(InputFormItem item)
        {
            // Item is a plain property here, not a dependency property, and it is assigned before
            // InitializeComponent builds the boxes.
            Item = item;
            InitializeComponent();
        }
        public void RequestFocus()
        {
            _box.Focus();
            _box.SelectAll();
        }
        public InputFormItem Item { get; set; }
        public event Action<IInputFormElement> ValueChanged;
        public void ClearValue()
        {
            _box.Password = null;
            _box2.Password = null;
        }
        /// <summary>
        /// Returns the raw first password as it is, without passing it through Item.GetValue.
        /// </summary>
        public object GetValue()
        {
            return _box.Password;
        }
        public bool IsValidValue()
        {
            return Item.Check(_box.Password) && _box.Password == _box2.Password;
        }
        public bool IsError
        {
            get => (bool)GetValue(IsErrorProperty);
            set => SetValue(IsErrorProperty, value);
        }
        public bool IsError2
        {
            get => (bool)GetValue(IsError2Property);
            set => SetValue(IsError2Property, value);
        }
        /// <summary>
        /// ValueChanged is raised before IsError is updated, so listeners that read IsError during
        /// the event see the previous result.
        /// </summary>
        private void _passwordChanged(object sender, RoutedEventArgs e)
        {
            ValueChanged?.Invoke(this);
            IsError = !Item.Check(_box.Password);
        }
        /// <summary>
        /// IsError2 only compares the two boxes and never applies Check.
        /// </summary>
        private void _box2_PasswordChanged(object sender, RoutedEventArgs e)
        {
            IsError2 = _box.Password != _box2.Password;
            ValueChanged?.Invoke(this);
        }
    }
}
