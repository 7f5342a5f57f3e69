using Exams.Data;
using System;
using System.Windows.Input;

namespace Exams.Commands
{
    /// <summary>
    /// Commande de modification des règles mathématiques
    /// </summary>
    class EditMathRulesCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Détermine si la commande peut être exécutée
        /// </summary>
        /// <param name="parameter">Paramètre de la commande</param>
        /// <returns>Vraie si la commande peut être exécutée, fausse autrement</returns>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Exécute la commande
        /// </summary>
        /// <param name="parameter">Paramètre de la commande</param>
        public void Execute(object parameter)
        {
            if (parameter is InstanceBase instance)
            {
                if (instance.IsModifiable)
                    Misc.EditMath(instance.Math);
            }
            else if (parameter is SessionBase session && session.IsModifiable)
            {
                Misc.EditMath(session.Math);
            }
        }
    }
}
