using Exams.Data;
using System.Linq;

namespace Exams.Views
{
    /// <summary>
    /// Picks a module of a session: the session is asked first (unless the class has only one),
    /// then one of its modules. SelectedItem stays null when either choice is cancelled.
    /// </summary>
    public class ModuleSelectorDialog
    {
        private readonly InstanceBase _instance;
        private readonly bool _greenOnly;

        /// <summary>
        /// With greenOnly, only sessions that have modules are offered. fullYearAllowed is accepted
        /// for the callers; a module always belongs to a session.
        /// </summary>
        public ModuleSelectorDialog(InstanceBase instance, bool greenOnly, bool fullYearAllowed)
        {
            _instance = instance;
            _greenOnly = greenOnly;
        }

        public SessionBase Session { get; private set; }

        public ModuleBase SelectedItem { get; private set; }

        public void ShowDialog()
        {
            var sessions = _instance.Sessions.Where(x => !_greenOnly || x.Modules.Any()).ToList();
            if (sessions.Count == 1)
                Session = sessions[0];
            else if (sessions.Count > 1)
                Session = SessionSelector.SelectFromDialog(Properties.Resources.Sessions, sessions, false).SelectedItem;

            if (Session != null)
                SelectedItem = ModuleSelector.SelectFromDialog(Properties.Resources.Subjects, Session.Modules, false).SelectedItem;
        }
    }
}
