/*
 * Adapts delegates to WPF's ICommand. CanExecuteChanged is forwarded to
 * CommandManager.RequerySuggested, so WPF re-queries commands on its own and this class never
 * raises the event itself.
 */
using System;
using System.Windows.Input;

namespace Exams.Commands
{
    /// <summary>
    /// A command running the given action, when the given condition (if any) allows it
    /// </summary>
    public class BasicCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public BasicCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            // Handlers are attached to the shared CommandManager event, not stored here.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// With no predicate, the command is always executable.
        /// </summary>
        public bool CanExecute(object parameter) => _canExecute == null || _canExecute(parameter);

        /// <summary>
        /// Execute does not check CanExecute first.
        /// </summary>
        public void Execute(object parameter) => _execute(parameter);
    }
}
