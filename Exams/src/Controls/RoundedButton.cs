/*
 * Button whose default style is looked up under its own type. It adds a bindable CornerRadius,
 * zero on all corners by default, for that style to use.
 */
using System.Windows;
using System.Windows.Controls;

namespace Exams.Controls
{
    /// <summary>
    /// button personnalisable
    /// </summary>
    internal class RoundedButton : Button
    {
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register(nameof(CornerRadius), typeof(CornerRadius), typeof(RoundedButton),
                new PropertyMetadata(default(CornerRadius)));

        /// <summary>
        /// Without this override the control would resolve Button's default style rather than one
        /// keyed to RoundedButton.
        /// </summary>
        static RoundedButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RoundedButton),
                    new FrameworkPropertyMetadata(typeof(RoundedButton)));
        }


        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }
    }
}
