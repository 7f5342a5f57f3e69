/*
 * Floating window that shows one PaneItem and restores or saves its size through
 * PreferenceFactory. For panes whose AllowMany is false, at most one window per Title stays open,
 * and opening another one closes the earlier one first. Closing the window disposes the pane,
 * unless the pane is being pinned back to the host.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace Exams.Views
{
    public partial class PaneItemPresenter : Window
    {
        /// <summary>
        /// Tracks open single-instance panes by Title; panes with AllowMany set are never stored
        /// here.
        /// </summary>
        private static Dictionary<string, PaneItem> _open = new Dictionary<string, PaneItem>();
        public static readonly DependencyProperty ItemProperty =
            DependencyProperty.Register("Item", typeof(PaneItem), typeof(PaneItemPresenter
                ), new PropertyMetadata(null));

        private PaneItemPresenter(PaneItem item) {
            InitializeComponent();
            Item = item;
            _applySettings();
            Owner = App.Current.MainWindow;
            Closed += PaneItemPresenter_Closed;
            Closing += PaneItemPresenter_Closing;
        }

        public static PaneItemPresenter Present(PaneItem item) {
            if(!item.AllowMany && _open.ContainsKey(item.Title)) {
                _open[item.Title].Close();
                _open.Remove(item.Title);
            }

            var w = new PaneItemPresenter(item);
            w.Show();

            if(!item.AllowMany)
                _open.Add(item.Title, item);

            return w;
        }

        /// <summary>
        /// A size of -1 means no saved value. For example, a saved width of 800 with no saved
        /// height fixes the width at 800 and sizes the height to the content.
        /// </summary>
        private void _applySettings() {
            var par = PreferenceFactory.Query(Item);

            var width = par.Get("Width", -1D);
            var height = par.Get("Height", -1D);

            if(width == height && width == -1) {
                SizeToContent = SizeToContent.WidthAndHeight;
                return;
            }

            if(width == -1) {
                SizeToContent = SizeToContent.Width;
                Height = height;
                return;
            }

            if(height == -1) {
                SizeToContent = SizeToContent.Height;
                Width = width;
                return;
            }

            SizeToContent = SizeToContent.Manual;
            Height = height;
            Width = width;
        }

        /// <summary>
        /// Item is null after pinning, which skips a second save.
        /// </summary>
        private void PaneItemPresenter_Closing(object sender, CancelEventArgs e) {
            if(Item != null)
                Save();
        }

        private void Save() {
            var par = PreferenceFactory.Query(Item);
            par.SetValue("Height", ActualHeight);
            par.SetValue("Width", ActualWidth);
            par.Save();
        }

        /// <summary>
        /// A pinned pane stays alive in the host, so only unpinned panes are disposed. A closed or
        /// pinned pane leaves the open panes, so presenting its title again closes nothing.
        /// </summary>
        private void PaneItemPresenter_Closed(object sender, EventArgs e) {
            if(!pinning) {
                if(!Item.AllowMany) _open.Remove(Item.Title);
                Item.Dispose();
                Item = null;
            }
        }

        public PaneItem Item
        {
            get => (PaneItem)GetValue(ItemProperty);
            private set => SetValue(ItemProperty, value);
        }

        private void Button_CloseWindow(object sender, RoutedEventArgs e) {
            Save();
            Close();
        }

        private void StackPanel_MouseDown(object sender, MouseButtonEventArgs e) {
            if(e.ChangedButton == MouseButton.Left)
                DragMove();
        }

        /// <summary>
        /// DragMove throws when the left mouse button is not pressed, which can happen with touch
        /// input. The exception is swallowed, so the window simply doesn't move.
        /// </summary>
        private void StackPanel_TouchDown(object sender, TouchEventArgs e) {
            try {
                DragMove();
            } catch(Exception) { }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e) {
            if(e.Key == Key.Escape) {
                Save();
                Close();
            }
        }

        bool pinning = false;
        /// <summary>
        /// The flag is set before Close so the Closed handler skips Dispose. Save runs while Item
        /// is still set, because it queries Item. Clearing Item then detaches the pane from this
        /// window's ContentPresenter.
        /// </summary>
        private void _show_in_sidebox(object sender, RoutedEventArgs e)
        {
            pinning = true;
            Item.Pin();
            Save();
            if(!Item.AllowMany) _open.Remove(Item.Title);
            Item = null;
            Close();
        }
    }
}
