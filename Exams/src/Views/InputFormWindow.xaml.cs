/*
 * A borderless dialog that shows the form elements a caller adds with Push and tracks whether the
 * form can be confirmed. Every value change first applies each element's rule, which can enable,
 * disable, show or hide it, and then rechecks validity into IsOk. Confirming with OK collects the
 * values and passes them to Finished, then either closes the window or clears the fields for
 * another entry. Cancel, Escape or any other close passes null to the callbacks. The _handled flag
 * makes sure each outcome is reported only once, and Completed is only ever invoked with null
 * here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace Exams.Views
{
    /// <summary>
    /// Interaction logic for InputFormWindow.xaml
    /// </summary>
    public partial class InputFormWindow : Window
    {

        public InputFormWindow()
        {
            InitializeComponent();
            // Loaded focuses the first element and runs the first analysis, so IsOk reflects the
            // starting values before the user types anything.
            Loaded += InputFormWindow_Loaded;
            Closed += InputFormWindow_Closed;
            KeyUp += InputFormWindow_KeyUp;
        }


        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool),
                typeof(InputFormWindow), new PropertyMetadata(false));


        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
        }


        public bool CanCancel
        {
            get { return (bool)GetValue(CanCancelProperty); }
            set { SetValue(CanCancelProperty, value); }
        }

        public bool AutoClose
        {
            get { return (bool)GetValue(AutoCloseProperty); }
            set { SetValue(AutoCloseProperty, value); }
        }

        public object[] Result;

        public static readonly DependencyProperty CanCancelProperty =
            DependencyProperty.Register("CanCancel", typeof(bool),
                typeof(InputFormWindow), new PropertyMetadata(false));

        public static readonly DependencyProperty AutoCloseProperty =
            DependencyProperty.Register("AutoClose", typeof(bool),
                typeof(InputFormWindow), new PropertyMetadata(true));

        /// <summary>
        /// Set once the outcome has already been reported, either by cancelling or by an OK that
        /// closes the window, so that the Closed handler does not report a second, null result.
        /// </summary>
        private bool _handled = false;
        public Action<string[]> Completed;
        public Action<IEnumerable<Object>, IDictionary<InputFormItem, object>> Finished;

        private void InputFormWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Cancel();
            }
        }

        private void InputFormWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Children are only added through Push, so each one is expected to be an
            // IInputFormElement.
            if (Collection.Children.Count > 0)
            {
                (Collection.Children[0] as IInputFormElement).RequestFocus();
            }
            _analyse();
        }


        /// <summary>
        /// Reached when the window closes without Cancel or an auto-closing OK, for example when
        /// the caller closes it. Both callbacks then receive null.
        /// </summary>
        private void InputFormWindow_Closed(object sender, EventArgs e)
        {
            if (!_handled)
            {
                Completed?.Invoke(null);
                Finished?.Invoke(null, null);
            }
        }


        private void _cancel_click(object sender, RoutedEventArgs e)
        {
            Cancel();
        }

        private void Cancel()
        {
            // The flag is set before Close so that Closed, which runs during Close, skips its own
            // null notification.
            _handled = true;
            Finished?.Invoke(null, null);
            Close();
        }
        private void _ok_click(object sender, RoutedEventArgs e)
        {
            // Nothing happens for an empty form or while IsOk is false.
            if (Collection.Children != null && Collection.Children.Count > 0 && IsOk)
            {
                // Values are collected and sent before ClearValues can wipe them.
                _collectAndSend();
                if (AutoClose)
                {
                    _handled = true;
                    this.Close();
                }
                else
                {
                    ClearValues();
                    (Collection.Children[0] as IInputFormElement).RequestFocus();
                }
            }
        }

        private void ClearValues()
        {
            foreach (IInputFormElement c in Collection.Children)
            {
                c.ClearValue();
            }
        }


        private void _chrome_down(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left mouse button is held down, so other buttons are
            // ignored.
            if (e.ChangedButton == MouseButton.Left)
            {
                DragMove();
            }
        }

        private void _chrome_touchDown(object sender, TouchEventArgs e)
        {
            if (Mouse.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }

        /// <summary>
        /// The order of Push calls sets the index that rule TargetIndex values refer to and the
        /// order of the result list. The element must also be a UIElement so it can be displayed.
        /// </summary>
        public void Push(IInputFormElement e)
        {
            e.ValueChanged += E_ValueChanged;
            Collection.Children.Add(e as UIElement);
        }

        private void E_ValueChanged(IInputFormElement obj)
        {
            _analyse();
        }

        /// <summary>
        /// Rules run first so that visibility is current before the check. Collapsed elements are
        /// exempt from validation. For example, with three fields where the second is hidden and
        /// holds an invalid value, IsOk is still true.
        /// </summary>
        private void _analyse()
        {
            bool ok = true;
            _applyRules();
            foreach (IInputFormElement c in Collection.Children)
            {
                ok &= (c as UIElement).Visibility == Visibility.Collapsed || c.IsValidValue();
            }
            IsOk = ok;
        }

        /// <summary>
        /// Each element that has a rule reads the element at rule.TargetIndex. If that element
        /// holds a valid value equal to TriggerValue, the action is applied to the rule's own
        /// element; otherwise the opposite action is applied. An invalid target value leaves the
        /// state unchanged. For example, a Hide rule with TargetIndex 0 and TriggerValue "No"
        /// collapses its element when field 0 is "No" and shows it for any other valid value.
        /// </summary>
        private void _applyRules()
        {
            foreach (IInputFormElement c in Collection.Children)
            {
                UIElement el = c as UIElement;
                if (c.Item != null && c.Item.Rule != null)
                {
                    var rule = c.Item.Rule;
                    // An out-of-range TargetIndex ends the whole pass, so the rules of all later
                    // elements are also skipped this time.
                    if (rule.TargetIndex < Collection.Children.Count)
                    {

                        IInputFormElement target = Collection.Children[rule.TargetIndex] as IInputFormElement;
                        if (target.IsValidValue())
                        {
                            // Equals uses the runtime type, so a boxed int 1 does not match a
                            // boxed long 1.
                            if (target.GetValue().Equals(rule.TriggerValue))
                            {
                                switch (rule.Action)
                                {
                                    // Enable and Disable combined has no effect, and the loop
                                    // moves on to the next element.
                                    case InputItemRuleAction.Enable | InputItemRuleAction.Disable: continue;
                                    case InputItemRuleAction.Enable: el.IsEnabled = true; break;
                                    case InputItemRuleAction.Disable: el.IsEnabled = false; break;
                                    case InputItemRuleAction.Hide: el.Visibility = Visibility.Collapsed; break;
                                    case InputItemRuleAction.Show: el.Visibility = Visibility.Visible; break;
                                }
                            }
                            else
                            {
                                switch (rule.Action)
                                {
                                    case InputItemRuleAction.Enable | InputItemRuleAction.Disable: continue;
                                    case InputItemRuleAction.Disable: el.IsEnabled = true; break;
                                    case InputItemRuleAction.Enable: el.IsEnabled = false; break;
                                    case InputItemRuleAction.Show: el.Visibility = Visibility.Collapsed; break;
                                    case InputItemRuleAction.Hide: el.Visibility = Visibility.Visible; break;
                                }
                            }
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }

        public bool IsOk
        {
            get { return (bool)GetValue(IsOkProperty); }
            set { SetValue(IsOkProperty, value); }
        }

        public static readonly DependencyProperty IsOkProperty =
            DependencyProperty.Register("IsOk", typeof(bool),
                typeof(InputFormWindow), new PropertyMetadata(true));

        public bool ShowErrors
        {
            get { return (bool)GetValue(ShowErrorsProperty); }
            set { SetValue(ShowErrorsProperty, value); }
        }

        public static readonly DependencyProperty ShowErrorsProperty =
            DependencyProperty.Register("ShowErrors", typeof(bool),
                typeof(InputFormWindow), new PropertyMetadata(false, _showErrorsChanged));

        private static void _showErrorsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
           foreach(object c in (d as InputFormWindow).Collection.Children)
            {

            }
        }

        /// <summary>
        /// The list holds every element's value in push order, including hidden and disabled
        /// elements. The dictionary only gets elements that have an Item, and a repeated Item keeps
        /// the later value.
        /// </summary>
        private void _collectAndSend()
        {
            List<Object> rlist = new List<Object>();
            Dictionary<InputFormItem, Object> rdict = new Dictionary<InputFormItem, Object>();
            foreach (IInputFormElement c in Collection.Children)
            {
                if (c.Item != null)
                {
                    rdict[c.Item] = c.GetValue();
                }
                rlist.Add(c.GetValue());
            }
            Finished?.Invoke(rlist, rdict);
        }
    }
}
