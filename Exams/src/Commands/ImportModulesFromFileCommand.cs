using Exams.Data;
using System;
using System.Windows.Input;

namespace Exams.Commands
{
    /// <summary>
    /// Commande d'importation des matières à partir d'un fichier
    /// </summary>
    class ImportModulesFromFileCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Détermine si la commande peut être exécutée
        /// </summary>
        /// <param name="parameter">Paramètre de la commande</param>
        /// <returns>Vraie si la commande peut être exécutée, fausse autrement</returns>
        public bool CanExecute(object parameter)
        {
            return parameter is SessionBase session && session.IsModifiable;
        }

        /// <summary>
        /// Exécute la commande
        /// </summary>
        /// <param name="parameter">Paramètre de la commande</param>
        public void Execute(object parameter)
        {
            Misc.BeginModulesImport();
        }
    }
}
