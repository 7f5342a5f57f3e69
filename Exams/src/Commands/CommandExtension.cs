/*
 * Base for commands usable directly in XAML. As a markup extension, ProvideValue hands out one
 * shared instance per command type, creating it on first use. CanExecuteChanged subscriptions are
 * forwarded to ApplicationCommandManager.RequerySuggested, so one InvalidateRequerySuggested call
 * makes every such command re-check.
 */
using System;
using System.Windows.Input;
using System.Windows.Markup;

namespace Exams.Commands
{
    /// <summary>
    /// Une commande personnalisée
    /// </summary>
    /// <typeparam name="T">Type de la classe de la commande personnalisée</typeparam>
    public abstract class CommandExtension<T> : MarkupExtension, ICommand where T : new()
    {
        /// <summary>
        /// A static field in a generic class is separate for each T, so each command type gets its
        /// own instance.
        /// </summary>
        private static T _command;

        public event EventHandler CanExecuteChanged
        {
            add { ApplicationCommandManager.RequerySuggested += value; }
            remove { ApplicationCommandManager.RequerySuggested -= value; }
        }

        public abstract void Execute(object parameter);
        public virtual bool CanExecute(object parameter)
        {
            return true;
        }
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (_command == null)
                _command = new T();
            return _command;
        }
    }
}
