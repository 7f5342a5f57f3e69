/*
 * Lets the user pick one or several items in a borderless modal window that has a filter box and
 * an OK button bound to ValidateCommand. Items appear through their default collection view, which
 * is re-filtered on each search. Validation copies the list's selection into SelectedItem and
 * SelectedItems and then closes. Closing with Escape leaves them at their initial empty values. In
 * minimal mode the filter and OK button collapse, the window sizes to content, and a click or
 * Return on the already selected item validates at once.
 */
using Exams.Controls;
using Exams.Commands;
using Exams.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Exams.Views
{
    /// <summary>
    /// Interaction logic for ItemSelectorDialog.xaml
    /// </summary>
    public partial class ItemSelectorDialog
    {
        public static readonly DependencyProperty MultiselectProperty =
            DependencyProperty.Register("Multiselect", typeof(bool), typeof(ItemSelectorDialog), new PropertyMetadata(false));

        public static readonly DependencyProperty IsMinimalProperty =
            DependencyProperty.Register("IsMinimal", typeof(bool), typeof(ItemSelectorDialog), new PropertyMetadata(false));

        public static readonly DependencyProperty IncludesCeilingProperty =
            DependencyProperty.Register("IncludesCeiling", typeof(bool), typeof(ItemSelectorDialog), new PropertyMetadata(false));

        public static readonly DependencyProperty ItemsProperty =
           DependencyProperty.Register("Items", typeof(IEnumerable<object>), typeof(ItemSelectorDialog), new PropertyMetadata(null));

        public static readonly DependencyProperty ValidateCommandProperty =
           DependencyProperty.Register("ValidateCommand", typeof(ICommand), typeof(ItemSelectorDialog), new PropertyMetadata(null));

        private ICollectionView _collectionView;

        public IEnumerable<object> SelectedItems { get; private set; } = new List<object>();
        public object SelectedItem { get; private set; }

        public ItemSelectorDialog(IEnumerable<object> items, bool multiselect)
        {
            DataContext = this;
            Multiselect = multiselect;
            // Minimal mode needs single select and fewer than six items: single select over 5
            // items is minimal, over 6 it is not, and multiselect never is. Items is enumerated
            // here and again on load, so it must be re-enumerable.
            IsMinimal = !multiselect && items.Count() < 6;
            _setCommands();

            Owner = Application.Current.MainWindow;
            Loaded += ItemSelectorDialog_Loaded;
            InitializeComponent();

            // Replaces the XAML's fixed 400 by 500 size with a size fitted to the content.
            if (IsMinimal) SizeToContent = SizeToContent.WidthAndHeight;

            Items = items;
            _collectionView = CollectionViewSource.GetDefaultView(Items);
            // The filter goes on the default view, which is shared by everything bound to the same
            // collection, including the ListView.
            _collectionView.Filter = _filterCollection;

            KeyUp += ItemSelectorDialog_KeyUp;
        }

        private void ItemSelectorDialog_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
                return;
            }

            // F3 or Ctrl+F moves focus to the filter box.
            if (e.Key == Key.F3 ||
                (e.Key == Key.F && Keyboard.Modifiers == ModifierKeys.Control))
            {
                Filterer.Focus();
            }
        }

        private bool _filterCollection(object obj)
        {
            // Blank text shows everything. A Person matches by substring of FullName, another
            // IIdentifiable only by name prefix, and anything else is hidden. Example: "an"
            // matches "Joan Smith" and "Analysis" but not "Organic".
            if (string.IsNullOrWhiteSpace(Filterer.SearchText)) return true;

            if (obj is Person p)
            {
                return p.FullName.ToLower().Contains(Filterer.SearchText.ToLower());
            }
            if (obj is IIdentifiable id)
                return id.Name.ToLower().StartsWith(Filterer.SearchText.ToLower());
            
            return false;
        }

        private void ItemSelectorDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Preselects and focuses the first item so keys act on the list at once; an empty list
            // is left alone.
            if (Items.Any())
            {
                View.SelectedItem = Items.ElementAt(0);
                ((View.ItemContainerGenerator.ContainerFromIndex(0)) as FrameworkElement).Focus();
            }
        }

        public bool Multiselect
        {
            get { return (bool)GetValue(MultiselectProperty); }
            set => SetValue(MultiselectProperty, value);
        }

        

        private void _setCommands()
        {
            ValidateCommand = new BasicCommand(_validate);
        }

        public bool IsMinimal
        {
            get { return (bool)GetValue(IsMinimalProperty); }
            set => SetValue(IsMinimalProperty, value);
        }

        public bool IncludesCeiling
        {
            get { return (bool)GetValue(IncludesCeilingProperty); }
            set => SetValue(IncludesCeilingProperty, value);
        }

        private void _validate(object obj)
        {
            // Cast is deferred, so SelectedItems reflects the list's selection when it is read.
            // SelectedItem is null if the selection is not IIdentifiable.
            SelectedItems = View.SelectedItems.Cast<IIdentifiable>();
            SelectedItem = View.SelectedItem as IIdentifiable;
            Close();
        }

        public IEnumerable<object> Items
        {
            get { return (IEnumerable<object>)GetValue(ItemsProperty); }
            set => SetValue(ItemsProperty, value);
        }

        public ICommand ValidateCommand
        {
            get { return (ICommand)GetValue(ValidateCommandProperty); }
            set => SetValue(ValidateCommandProperty, value);
        }

        private void DockPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                DragMove();
        }

        private void Item_Selected(object sender, MouseButtonEventArgs e)
        {
            var dc = (sender as FrameworkElement).DataContext;
            // A ListViewItem is selected on mouse down, so this MouseUp finds it already selected.
            // In minimal mode a single click therefore validates.
            if (IsMinimal && dc is IIdentifiable && View.SelectedItem == dc)
            {
                _validate(null);
            }
        }

        private void FilterBox_Searching(object sender, string value)
        {
            _collectionView.Refresh();
        }

        private void key_Pressed(object sender, KeyEventArgs e)
        {
            var dc = (sender as FrameworkElement).DataContext as IIdentifiable;
            // Return validates only on the focused, selected item in minimal mode.
            if (IsMinimal && e.Key == Key.Return &&
                (sender as FrameworkElement).IsFocused &&
                View.SelectedItem == dc)
            {
                _validate(null);
            }
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                // DragMove throws when the left button is no longer down, and that exception is
                // ignored.
                try
                {
                    DragMove();
                }
                catch (Exception) { }
            }
        }
    }
}
