/*
 * Content control that lives either in a single static host slot (PaneContent) or in its own
 * floating PaneItemPresenter window. Show reads the "Hosted" preference, which defaults to true,
 * and calls either Pin or Present. Pin puts this pane in the shared slot and marks it hosted,
 * while Present opens a presenter window and keeps a reference to it. Close then undoes whichever
 * of the two applies. IsHosted can be written only from inside the class, and it is saved under
 * "Hosted" through GetPreferences.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Exams.Views
{
    public class PaneItem : UserControl, IPreferences
    {
        public PaneItem() {}
        /// <summary>
        /// isExpanded defaults to false, matching the default of IsExpandedProperty.
        /// </summary>
        public PaneItem(bool actualizable, bool isExpandable, string title, bool isExpanded = false) {
            Actualizable = actualizable;
            IsExpandable = isExpandable;
            Title = title;
            IsExpanded = isExpanded;
        }

        /// <summary>
        /// One shared slot for the hosted pane; pinning any pane replaces whatever pane was held
        /// there.
        /// </summary>
        public static PaneItem PaneContent { get; set; }
        #region Dependency properties

        #region Normal properties
        /// <summary>
        /// Identifies the <see cref="AllowMany"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowManyProperty = DependencyProperty.Register("AllowMany", typeof(bool), typeof(PaneItem), new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="IsExpanded"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(PaneItem), new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="IsExpandable"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsExpandableProperty = DependencyProperty.Register("IsExpandable", typeof(bool), typeof(PaneItem), new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="Title"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(PaneItem),
                new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="Actualizable"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ActualizableProperty =
            DependencyProperty.Register("Actualizable", typeof(bool), typeof(PaneItem),
                new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="Synchronizable"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SynchronizableProperty =
            DependencyProperty.Register("Synchronizable", typeof(bool), typeof(PaneItem),
                new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="IsSynchronized"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSynchronizedProperty =
            DependencyProperty.Register("IsSynchronized", typeof(bool), typeof(PaneItem),
                new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="Icon"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(int), typeof(PaneItem), new PropertyMetadata(0));

        /// <summary>
        /// Identifies the <see cref="IsHosted"/> dependency property.
        /// </summary>
        private static readonly DependencyPropertyKey IsHostedPropertyKey =
            DependencyProperty.RegisterReadOnly("IsHosted", typeof(bool), typeof(PaneItem),
                new PropertyMetadata(true));
        /// <summary>
        /// Public identifier of the read-only IsHosted property. It can be set only through
        /// IsHostedPropertyKey, which the private setter uses.
        /// </summary>
        public static readonly DependencyProperty IsHostedProperty =
            IsHostedPropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies the <see cref="Sheets"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SheetsProperty =
            DependencyProperty.Register("Sheets", typeof(SheetType), typeof(PaneItem),
                new PropertyMetadata(SheetType.None));
        #endregion

        #endregion

        #region Normal properties

        public bool AllowMany
        {
            get { return (bool)GetValue(AllowManyProperty); }
            set { SetValue(AllowManyProperty, value); }
        }

        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        public bool IsExpandable
        {
            get { return (bool)GetValue(IsExpandableProperty); }
            set { SetValue(IsExpandableProperty, value); }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public bool Actualizable
        {
            get { return (bool)GetValue(ActualizableProperty); }
            set { SetValue(ActualizableProperty, value); }
        }

        public bool Synchronizable
        {
            get { return (bool)GetValue(SynchronizableProperty); }
            set { SetValue(SynchronizableProperty, value); }
        }

        public bool IsSynchronized
        {
            get { return (bool)GetValue(IsSynchronizedProperty); }
            set { SetValue(IsSynchronizedProperty, value); }
        }

        public int Icon
        {
            get { return (int)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        /// <summary>
        /// Defaults to true until Present marks the pane as floating.
        /// </summary>
        public bool IsHosted
        {
            get { return (bool)GetValue(IsHostedProperty); }
            private set { SetValue(IsHostedPropertyKey, value); }
        }

        public SheetType Sheets
        {
            get { return (SheetType)GetValue(SheetsProperty); }
            set { SetValue(SheetsProperty, value); }
        }
        #endregion

        /// <summary>
        /// Does nothing here; derived panes may override it to refresh their content.
        /// </summary>
        public virtual void Actualize() {
        }

        /// <summary>
        /// Hands the pane to PreferenceFactory.Save. PaneItemPresenter calls this when a floating
        /// window closes without being pinned.
        /// </summary>
        public virtual void Dispose() {
            PreferenceFactory.Save(this);
        }

        /// <summary>
        /// Makes the control look up a style keyed by PaneItem instead of one keyed by UserControl.
        /// </summary>
        static PaneItem() {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PaneItem), new FrameworkPropertyMetadata(typeof(PaneItem)));
        }


        /// <summary>
        /// Presenter window from the last Present call. It is still null if the pane has only been
        /// pinned.
        /// </summary>
        PaneItemPresenter _pres;
        /// <summary>
        /// A hosted pane clears the shared slot, and a floating pane closes its window; the null
        /// check covers a pane that was never presented.
        /// </summary>
        internal void Close() {
            if(IsHosted) PaneContent = null;
            else _pres?.Close();
        }

        internal void Pin()
        {
            PaneContent = this;
            IsHosted = true;
        }

        public virtual string PreferenceId { get; }

        public void Show() => _display(this);

        /// <summary>
        /// IsHosted is set to false only after the window has been created and shown.
        /// </summary>
        public void Present()
        {
            _pres = PaneItemPresenter.Present(this);
            IsHosted = false;
        }

        /// <summary>
        /// When no preference is stored, the default of true docks the pane.
        /// </summary>
        static void _display(PaneItem item) {
            if(PreferenceFactory.Query(item).Get<bool>("Hosted", true))
                item.Pin();
            else item.Present();
        }

        /// <summary>
        /// Uses Add, so the dictionary must not already contain a "Hosted" key, or Add throws.
        /// </summary>
        public virtual void GetPreferences(IDictionary<string, object> h) {
            h.Add("Hosted", IsHosted);
        }
    }
}
