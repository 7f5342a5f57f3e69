/*
 * Content control whose default style is looked up under its own type. It exposes corner radius,
 * shadow direction and blur radius as bindable properties for that style to use. Changing
 * BlurRadius recomputes ShadowPadding as a uniform thickness equal to the blur, so the template
 * can reserve room for the shadow.
 */
using System.Windows;
using System.Windows.Controls;

namespace Exams.Controls
{
    public class Card : ContentControl
    {
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register(nameof(CornerRadius), typeof(CornerRadius), typeof(Card),
                new PropertyMetadata(new CornerRadius(0)));

        public static readonly DependencyProperty DirectionProperty = DependencyProperty.Register(nameof(Direction), typeof(double), typeof(Card),
                new PropertyMetadata(0.0));

        /// <summary>
        /// The callback fires only on a change, so with the default of 3 ShadowPadding stays at 0
        /// until BlurRadius is set to another value.
        /// </summary>
        public static readonly DependencyProperty BlurRadiusProperty = DependencyProperty.Register(nameof(BlurRadius), typeof(double), typeof(Card),
                new PropertyMetadata(3.0, new PropertyChangedCallback(_blurChanged)));

        public static readonly DependencyProperty ShadowPaddingProperty = DependencyProperty.Register(nameof(ShadowPadding), typeof(Thickness), typeof(Card),
                new PropertyMetadata(new Thickness(0)));


        /// <summary>
        /// Makes WPF resolve the default style under typeof(Card) rather than ContentControl's.
        /// </summary>
        static Card()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Card),
                    new FrameworkPropertyMetadata(typeof(Card)));
        }


        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public double Direction
        {
            get { return (double)GetValue(DirectionProperty); }
            set { SetValue(DirectionProperty, value); }
        }

        public double BlurRadius
        {
            get { return (double)GetValue(BlurRadiusProperty); }
            set { SetValue(BlurRadiusProperty, value); }
        }

        /// <summary>
        /// For example, setting BlurRadius to 8 sets ShadowPadding to 8 on all four sides.
        /// </summary>
        private static void _blurChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Card c = d as Card;
            c.SetValue(ShadowPaddingProperty, new Thickness(c.BlurRadius));
        }

        /// <summary>
        /// Has no setter, so only _blurChanged writes this value, through SetValue.
        /// </summary>
        public Thickness ShadowPadding
        {
            get { return (Thickness)GetValue(ShadowPaddingProperty); }
        }
    }
}
