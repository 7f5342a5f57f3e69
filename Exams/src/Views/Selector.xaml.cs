/*
 * Lets the user step through a list one item at a time with the arrow buttons or the Left and
 * Right keys, wrapping at either end. The inner ListView is bound two-way to SelectedItem and
 * SelectedIndex, so the browse methods only set SelectedIndex and the binding moves the list's
 * selection. Every selection change scrolls the chosen item into view and raises SelectionChanged
 * with the selected item. If the selection is cleared while items exist, it is reset to the first
 * item.
 */
namespace Exams.Views
{
    using System;
    using System.Collections;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for Selector.xaml
    /// </summary>
    public partial class Selector : UserControl
    {
        #region Dependency Properties
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(Selector));
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(Selector));
        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register("ItemTemplate", typeof(DataTemplate), typeof(Selector));
        /// <summary>
        /// -1 means nothing is selected, matching the ListView convention.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty = DependencyProperty.Register("SelectedIndex", typeof(int), typeof(Selector), new PropertyMetadata(-1));
        #endregion
        public event SelectorSelectionChangedEventHandler SelectionChanged;
        public Selector()
        {
            InitializeComponent();
            this.KeyDown += Selector_KeyDown;
            this.Loaded += Selector_Loaded;
        }

        private void Selector_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.SelectedItem != null)
            {
                // ContainerFromItem returns null when the item's container has not been generated
                // yet; in that case nothing is scrolled.
                if (this.View.ItemContainerGenerator.ContainerFromItem(this.SelectedItem) is ListViewItem item)
                {
                    item.BringIntoView();
                    return;
                }
            }
        }

        private void Selector_KeyDown(object sender, KeyEventArgs e)
        {
            // Only unmodified arrow keys browse; marking them handled keeps the ListView from also
            // moving its selection.
            if (Keyboard.Modifiers == ModifierKeys.None)
            {
                switch (e.Key)
                {
                    case Key.Left:
                        this.BrowseBack();
                        e.Handled = true;
                        break;
                    case Key.Right:
                        this.BrowseNext();
                        e.Handled = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Source of data to populate the selector
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)this.GetValue(ItemsSourceProperty); }
            set { this.SetValue(ItemsSourceProperty, value); }
        }
        /// <summary>
        /// Currently selected item
        /// </summary>
        public object SelectedItem
        {
            get { return this.GetValue(SelectedItemProperty); }
            set { this.SetValue(SelectedItemProperty, value); }
        }
        /// <summary>
        /// Represents a template that can be applied to the items within this control
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)this.GetValue(ItemTemplateProperty); }
            set { this.SetValue(ItemTemplateProperty, value); }
        }
        /// <summary>
        /// Gets or sets the index used to related to the currently selected item
        /// </summary>
        public int SelectedIndex
        {
            get { return (int)this.GetValue(SelectedIndexProperty); }
            set { this.SetValue(SelectedIndexProperty, value); }
        }
        /// <summary>
        /// This method allows the caller to request focus from the contained list view
        /// </summary>
        public void RequestFocus()
        {
            _sel.Focus();
        }

        void BrowseNext()
        {
            var itemSource = this.View.Items;
            // An empty list changes nothing; with no selection the first item is chosen.
            if (itemSource != null && itemSource.Count > 0)
            {
                if (this.View.SelectedItem != null)
                {
                    // Steps forward and wraps: with five items, index 4 gives 5, which is past the
                    // end, so 0 is chosen.
                    var indx = this.View.SelectedIndex + 1;
                    SelectedIndex = (indx >= itemSource.Count) ? 0 : indx;
                }
                else SelectedIndex = 0;
            }
        }
        void BrowseBack()
        {
            var itemSource = this.View.Items;
            var lastIdx = itemSource.Count - 1;
            if (itemSource != null && itemSource.Count > 0)
            {
                if (this.View.SelectedIndex >= 0)
                {
                    // Steps back and wraps: at index 0, -1 becomes the last index, which is 4 for
                    // five items. With no selection, BrowseBack also starts at the first item
                    // rather than the last.
                    var indx = this.View.SelectedIndex - 1;

                    SelectedIndex = (indx < 0) ? lastIdx : indx;
                }
                else SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Click handler for the &lt; button in the XAML; the &gt; button uses Button_Click to call
        /// BrowseNext.
        /// </summary>
        void BrowseBack(object sender, RoutedEventArgs e)
        {
            this.BrowseBack();
        }

        private void View_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Keeps a selection whenever the list has items. If the selection was cleared, the
            // first item is selected, which raises this handler again.
            if (this.View.SelectedItem == null)
            {
                if (this.View.Items.Count > 0)
                    this.View.SelectedIndex = 0;
            }
            else
            {
                if (this.View.ItemContainerGenerator.ContainerFromIndex(this.View.SelectedIndex) is ListViewItem item)
                    item.BringIntoView();
            }
            // Listeners receive this control's SelectedItem, which the two-way binding keeps in
            // step with the list.
            this.SelectionChanged?.Invoke(this, this.SelectedItem);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.BrowseNext();
        }
    }
}
