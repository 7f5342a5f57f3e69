/*
 * A WPF user control that exposes a caption string and a target TextBox as dependency properties,
 * so XAML can set, bind or style them.
 */
using System.Windows;
using System.Windows.Controls;

namespace Exams.Views
{
    /// <summary>
    /// Логика взаимодействия для Placeholder.xaml
    /// </summary>
    public partial class Placeholder : UserControl
    {
        /// <summary>
        /// Both properties are registered without metadata, so each defaults to null and no change
        /// callback runs when it is set.
        /// </summary>
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(Placeholder));
        public static readonly DependencyProperty TargetProperty = DependencyProperty.Register("Target", typeof(TextBox), typeof(Placeholder));
        public Placeholder()
        {
            InitializeComponent();
        }
        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }
        public TextBox Target
        {
            // WPF bindings go straight to GetValue and SetValue, so logic added to these wrappers
            // would not run for bound values.
            get { return (TextBox)GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }
    }
}
