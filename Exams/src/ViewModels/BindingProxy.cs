/*
 * Wraps any single value in a bindable Data dependency property. Because it is a Freezable, it can
 * be declared as a resource and bound, so other bindings can reach the value through it.
 */
using System;
using System.Windows;

namespace Exams.ViewModels
{
    public class BindingProxy : Freezable
    {
        #region Overrides of Freezable

        /// <summary>
        /// Freezable needs this factory for cloning; it returns a new, empty proxy.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }

        #endregion

        public Object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Data.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(Object), typeof(BindingProxy), new PropertyMetadata(null));
    }
}
