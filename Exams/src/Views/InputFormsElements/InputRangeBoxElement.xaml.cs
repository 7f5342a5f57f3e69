/*
 * Edits an integer range for one form item as a WPF user control whose bindable properties are
 * read by its XAML. The constructor splits the item title into display text and a bracketed flag,
 * and it seeds the bounds from a Range default. Each change to Min or Max raises ValueChanged,
 * which lets the host re-run IsValidValue. GetValue packs the bounds into a new Range.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Exams.Views.InputFormsElements
{
    /// <summary>
    /// Логика взаимодействия для InputRangeBoxElement.xaml
    /// </summary>
    public partial class InputRangeBoxElement : UserControl, IInputFormElement
    {
        public static readonly DependencyProperty MinProperty =
            DependencyProperty.Register("Min", typeof(int), typeof(InputRangeBoxElement), new PropertyMetadata(default(int), _valueChanged));

        public int Min
        {
            get => (int) GetValue(MinProperty);
            set => SetValue(MinProperty, value);
        }

        /// <summary>
        /// Min and Max share this change callback. WPF calls it only when the stored value actually
        /// differs, so assigning the same number raises nothing.
        /// </summary>
        static void _valueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            InputRangeBoxElement o = d as InputRangeBoxElement;
            o.ValueChanged?.Invoke(o);
        }

        public static readonly DependencyProperty MaxProperty =
            DependencyProperty.Register("Max", typeof(int), typeof(InputRangeBoxElement), new PropertyMetadata(default(int), _valueChanged));

        public int Max
        {
            get => (int) GetValue(MaxProperty);
            set => SetValue(MaxProperty, value);
        }

        public static readonly DependencyProperty HasFlagProperty =
            DependencyProperty.Register("HasFlag", typeof(bool), typeof(InputRangeBoxElement), new PropertyMetadata(false));

        public bool HasFlag
        {
            get => (bool) GetValue(HasFlagProperty);
            set => SetValue(HasFlagProperty, value);
        }

        public static readonly DependencyProperty FlagProperty =
            DependencyProperty.Register("Flag", typeof(string), typeof(InputRangeBoxElement), new PropertyMetadata(null));

        public string Flag
        {
            get => (string) GetValue(FlagProperty);
            set => SetValue(FlagProperty, value);
        }

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(InputRangeBoxElement), new PropertyMetadata(null));

        public string Title
        {
            get => (string) GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public InputRangeBoxElement(InputFormItem item)
        {
            // Bindings in the XAML that have no explicit source resolve against this control's own
            // properties.
            DataContext = this;
            Item = item;

            // A flag is parsed only when both brackets are present.
            HasFlag = item.Title.Contains("[") && item.Title.Contains("]");

            Title = item.Title;

            if (item.Default is Range range)
            {
                Min = range.Min;
                Max = range.Max;
            }

            if (HasFlag)
            {
                int s = item.Title.IndexOf('[');
                int e = item.Title.IndexOf(']');

                // Takes the text between the first '[' and the first ']'. For "Score [pts]", s is
                // 6 and e is 10, so Flag is "pts" and Title becomes "Score " with its trailing
                // space.
                Flag = item.Title.Substring(s + 1, e - s - 1);
                Title = item.Title.Substring(0, s);
            }

            InitializeComponent();
        }

        public event Action<IInputFormElement> ValueChanged;
        public InputFormItem Item { get; }

        public void ClearValue()
        {
            // Assigns Max first and then Min, so clearing non-zero bounds can raise ValueChanged
            // twice.
            Min = Max = 0;
        }

        public object GetValue()
        {
            return new Range(Min, Max);
        }

        public bool IsValidValue()
        {
            // Stores the verdict in IsValid as well as returning it, so bound visuals follow each
            // check.
            return IsValid = Item.CheckRange(Min, Max);
        }

        public void RequestFocus()
        {
        }

        public static readonly DependencyProperty IsValidProperty =
            DependencyProperty.Register("IsValid", typeof(bool), typeof(InputRangeBoxElement), new PropertyMetadata(false));

        public bool IsValid
        {
            get => (bool) GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }
    }
}
