/*
 * Toggle control. A mouse press anywhere on it flips IsChecked. Every IsChecked change slides the
 * Slider element to the left or right end of SliderContainer over 200 ms and raises CheckChanged
 * with the new boolean. Animate runs in the constructor and again on Loaded. Actual widths are
 * zero before layout, so the Loaded call is what places an initially checked slider at the right
 * end.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Exams.Controls
{
    /// <summary>
    /// Logique d'interaction pour Switcher.xaml
    /// </summary>
    public partial class Switcher : UserControl
    {
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(nameof(IsChecked), typeof(bool), typeof(Switcher),
                new PropertyMetadata(false, new PropertyChangedCallback(_isCheckedChanged)));

        public Switcher()
        {
            InitializeComponent();
            Loaded += Switcher_Loaded;
            MouseDown += Switcher_MouseDown;
            Animate();
        }

        private void Switcher_Loaded(object sender, RoutedEventArgs e)
        {
            Animate();
        }

        private void Switcher_MouseDown(object sender, MouseButtonEventArgs e)
        {
            IsChecked = !IsChecked;
        }

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        /// <summary>
        /// Runs for changes from the mouse, from code or from bindings alike; setting the same
        /// value again does not trigger it.
        /// </summary>
        private static void _isCheckedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as Switcher).Animate();
            (d as Switcher).CheckChanged?.Invoke((bool)e.NewValue);
        }


        public event Action<object> CheckChanged;
        private void Animate()
        {
            // For example, a container 40 wide and a slider 16 wide give a left margin of 24 when
            // checked, and 0 when unchecked.
            double x = 0;
            if (IsChecked)
                x = SliderContainer.ActualWidth - Slider.ActualWidth;
            Storyboard s = new Storyboard();
            ThicknessAnimation anim = new ThicknessAnimation(new Thickness(x, 0, 0, 0), new Duration(TimeSpan.FromMilliseconds(200)));
            s.Children.Add(anim);
            Storyboard.SetTargetProperty(anim, new PropertyPath("Margin"));
            s.Begin(Slider, true);
        }
    }
}
