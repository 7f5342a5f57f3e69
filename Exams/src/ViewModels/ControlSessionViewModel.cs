/*
 * Pairs a SessionBase with a Math value as two bindable dependency properties. Both default to
 * null and have no change callbacks, and nothing here keeps the two consistent.
 */
using Exams.Data;
using System.Windows;

namespace Exams.ViewModels
{
    class ControlSessionViewModel : DependencyObject
    {
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(SessionBase), typeof(ControlSessionViewModel));
        public static readonly DependencyProperty MathProperty = DependencyProperty.Register("Math", typeof(Math), typeof(ControlSessionViewModel));

        public SessionBase Session { get => (SessionBase)GetValue(SessionProperty); set => SetValue(SessionProperty, value); }
        public Math Math { get => (Math)GetValue(MathProperty); set => SetValue(MathProperty, value); }
    }
}
