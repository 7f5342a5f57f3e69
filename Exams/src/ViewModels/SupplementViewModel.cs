/*
 * Holds one score supplement as bindable state: a numeric Value that starts at 0 and an optional
 * Reason.
 */
using System.Windows;

namespace Exams.ViewModels;

internal class SupplementViewModel : DependencyObject
{
    private const double INCREMENTATION = 0.5;

    public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
        nameof(Value), typeof(double), typeof(SupplementViewModel), new PropertyMetadata(0d));
    public double Value
    {
        get => (double)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    public static readonly DependencyProperty ReasonProperty = DependencyProperty.Register(
        nameof(Reason), typeof(string), typeof(SupplementViewModel), new PropertyMetadata(default(string?)));
    public string? Reason
    {
        get => (string?)GetValue(ReasonProperty);
        set => SetValue(ReasonProperty, value);
    }

    /// <summary>
    /// Each step moves Value by exactly 0.5 with no lower or upper bound, so repeated decrements
    /// can take it below zero.
    /// </summary>
    private void Increment() => Value += INCREMENTATION;
    private void Decrement() => Value -= INCREMENTATION;
    public void Commit()
    {
    }
}
