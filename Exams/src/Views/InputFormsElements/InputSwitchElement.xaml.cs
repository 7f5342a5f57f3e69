/*
 * Shows an on/off switch for one form item, starting from the item's boolean default. It raises
 * ValueChanged whenever the switch is checked or unchecked, and the item's optional predicate
 * validates the current checked state.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Exams.Views.InputFormsElements
{
    /// <summary>
    /// Логика взаимодействия для InputSwitchElement.xaml
    /// </summary>
    public partial class InputSwitchElement : UserControl, IInputFormElement
    {
        public static readonly DependencyProperty ItemProperty =
            DependencyProperty.Register("Item", typeof(InputFormItem), typeof(InputSwitchElement), new PropertyMetadata(null));


        public InputSwitchElement(InputFormItem item)
        {
            // Runs first because _sw only exists after the generated initialisation.
            InitializeComponent();

            Item = item;
            // The item default must be a boxed bool, or this cast throws.
            _sw.IsChecked = (bool) item.Default;

            // Handlers are attached after the initial state is set, so seeding the default raises
            // no ValueChanged.
            _sw.Checked += _sw_Checked;
            _sw.Unchecked += _sw_Unchecked;
        }

        private void _sw_Unchecked(object sender, RoutedEventArgs e)
        {
            ValueChanged?.Invoke(this);
        }

        private void _sw_Checked(object sender, RoutedEventArgs e)
        {
            ValueChanged?.Invoke(this);
        }

        public event Action<IInputFormElement> ValueChanged;

        public bool IsValidValue()
        {
            if (Item.Predicate == null) return true;
            return Item.Predicate(GetValue());
        }

        public InputFormItem Item
        {
            get => (InputFormItem) GetValue(ItemProperty);
            set => SetValue(ItemProperty, value);
        }

        public object GetValue()
        {
            return _sw.IsChecked;
        }
        
        public void RequestFocus()
        {
            _sw.Focus();
        }

        public void ClearValue()
        {
        }
    }
}
