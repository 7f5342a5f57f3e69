/*
 * Turns a single text box into a date field for an input form. The constructor splits an optional
 * bracketed flag off the item's title and shows the item's default date. Every text change reruns
 * validation, updates IsError and raises ValueChanged. Typed text is zero-padded before both
 * checking and conversion, so validation and GetValue see the same string.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Exams.Views.InputFormsElements
{
    /// <summary>
    /// Interaction logic for InputDateElement.xaml
    /// </summary>
    public partial class InputDateElement : UserControl, IInputFormElement
    {
        public static readonly DependencyProperty ItemProperty =
            DependencyProperty.Register(
               "Item", typeof(InputFormItem), typeof(InputDateElement), new PropertyMetadata(null));

        public static readonly DependencyProperty IsErrorProperty =
            DependencyProperty.Register(
                "IsError", typeof(bool), typeof(InputDateElement), new PropertyMetadata(false));

        public string Flag { get; }
        public bool HasFlag { get; }

        public string Title { get; }


        public InputDateElement(InputFormItem item)
        {
            // Only the first '[' and first ']' are used, for example "Exam date [x]" gives Flag
            // "x" and Title "Exam date " with its trailing space.
            HasFlag         = item.Title.Contains("[") && item.Title.Contains("]");
            Title           = item.Title;

            if (HasFlag)
            {
                int i = item.Title.IndexOf('[');
                int j = item.Title.IndexOf(']');

                Flag    = item.Title.Substring(i + 1, j - i - 1);
                Title   = item.Title.Substring(0, i);
            }

            InitializeComponent();
            // Item must be set before the text below, because assigning Text fires the change
            // handler, which reads Item.
            Item = item;

            // A non-null default is cast, so it must be a DateTime.
            if (item.Default == null)
                _box.Text = null;
            else
                _box.Text = ((DateTime) item.Default).ToString("dd/MM/yyyy");
        }

        public void ClearValue()
        {
            _box.Text = string.Empty;
        }

        public bool IsValidValue()
        {
            string value = sanitize(_box.Text);
            // Short-circuiting means the predicate runs only after Check passes, and it receives
            // the converted value. A missing predicate counts as a pass.
            return Item.Check(value) && (Item.Predicate?.Invoke(GetValue()) ?? true);
        }

        private void _textChanged(object sender, TextChangedEventArgs e)
        {
            IsError = !IsValidValue();
            ValueChanged?.Invoke(this);
        }

        public event Action<IInputFormElement> ValueChanged;

        public object GetValue()
        {
            return Item.GetValue(sanitize(_box.Text));
        }

        private string sanitize(string s)
        {
            // For example, "1/2/23" becomes "01/02/0023". Null text, or text without exactly two
            // slashes, is returned unchanged.
            if (s?.Count(x => x == '/') == 2)
            {
                string[] t = s.Split('/');

                if (t.Length == 3)
                    s = t[0].PadLeft(2, '0') + "/" + t[1].PadLeft(2, '0') + "/" + t[2].PadLeft(4, '0');
            }

            return s;
        }

        public InputFormItem Item
        {
            get { return (InputFormItem) GetValue(ItemProperty); }
            set { SetValue(ItemProperty, value); }
        }

        public bool IsError
        {
            get { return (bool) GetValue(IsErrorProperty); }
            set { SetValue(IsErrorProperty, value); }
        }

        public void RequestFocus()
        {
            _box.Focus();
            _box.SelectAll();
        }
    }
}
