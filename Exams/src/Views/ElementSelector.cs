/*
 * Gives ItemSelectorDialog a typed front. The constructors build the dialog from one list or from
 * several concatenated ranges, ShowDialog runs it modally, and SelectedItem and SelectedItems read
 * its result back cast to T. The subclasses fix T and the source lists for subjects, sessions,
 * subject families, and an instance together with its sessions.
 */
using Exams.Data;
using Exams.Properties;
using Exams.Views;
using System.Collections.Generic;
using System.Linq;

namespace Exams.Views
{
    /// <summary>
    /// Description résumée de ElementSelector
    /// </summary>
    public class ElementSelector<T> where T : class, IIdentifiable
    {

        private ItemSelectorDialog window;
        public ElementSelector(string title, IEnumerable<IIdentifiable> items, bool multiselect, 
            bool includesCeiling = false)
        {
            window = new ItemSelectorDialog(items, multiselect)
            {
                Title = title,
                IncludesCeiling = includesCeiling
            };
        }

        /// <summary>
        /// Ranges are appended in argument order, so the list keeps that order, and an empty range
        /// adds nothing.
        /// </summary>
        public ElementSelector(string title, bool multiselect,
            params IEnumerable<IIdentifiable>[] ranges)
        {
            var collection = new List<IIdentifiable>();
            foreach (var range in ranges)
                collection.AddRange(range);

            window = new ItemSelectorDialog(collection, multiselect)
            {
                Title = title
            };
        }

        /// <summary>
        /// The dialog is shown before returning, so the selector's results are ready to read.
        /// </summary>
        public static ElementSelector<T> SelectFromDialog(string title, IEnumerable<T> items, bool multiselect)
        {
            var s = new ElementSelector<T>(title, items, multiselect);
            s.ShowDialog();
            return s;
        }

        public bool MultiSelect { get; }

        public void ShowDialog()
        {
            window.ShowDialog();
        }

        /// <summary>
        /// Null when nothing was validated or the selection is not a T. SelectedItems casts every
        /// element and so expects all of them to be T.
        /// </summary>
        public T SelectedItem => window.SelectedItem as T;
        public IEnumerable<T> SelectedItems => window.SelectedItems.Cast<T>();
    }

    public class ModuleSelector : ElementSelector<ModuleBase>
    {
        /// <summary>
        /// Both constructors use the localized Subjects title.
        /// </summary>
        public ModuleSelector(SessionBase session, bool multiselect)
            : base(Resources.Subjects, session.Modules, multiselect)
        { }

        public ModuleSelector(IEnumerable<ModuleBase> modules, bool multiselect)
            : base(Resources.Subjects, modules, multiselect)
        { }
    }

    public class SessionSelector : ElementSelector<SessionBase>
    {
        public SessionSelector(InstanceBase instance, bool multiselect) : this(Resources.Sessions, instance.Sessions, multiselect)
        {

        }

        public SessionSelector(string title, IEnumerable<SessionBase> sessions, bool multiselect) : base(title, sessions, multiselect)
        {
        }
    }

    public class InstanceOrSessionSelector : ElementSelector<IIdentifiable>
    {
        /// <summary>
        /// An excluded group is passed as an empty sequence, so both ranges are always present, and
        /// the instance comes before its sessions. Example: an instance with two sessions and both
        /// flags true lists three items.
        /// </summary>
        public InstanceOrSessionSelector(InstanceBase instance, bool multiselect = false, bool includeInstance = true,
            bool includeSessions = true) :
            base(Resources.Items, multiselect, includeInstance ? new[] { instance } : new InstanceBase[0], 
                includeSessions ? instance.Sessions : new System.Collections.ObjectModel.ObservableCollection<SessionBase>())
        {

        }
    }

    public class ModuleFamilySelector : ElementSelector<ModuleFamily>
    {
        public ModuleFamilySelector(SessionBase session, bool multiselect)
            : base(Resources.Families, session.ModuleFamilies, multiselect)
        {

        }
    }
}
