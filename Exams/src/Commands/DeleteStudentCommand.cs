using Exams.Data;
using System;
using System.Windows.Input;

namespace Exams.Commands
{
    /// <summary>
    /// Commande de suppression d'un élève
    /// </summary>
    class DeleteStudentCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Détermine si la commande peut être exécutée
        /// </summary>
        /// <param name="parameter">Paramètre de la commande</param>
        /// <returns>Vraie si la commande peut être exécutée, fausse autrement</returns>
        public bool CanExecute(object parameter)
        {
            return Document.Current.Instance.IsModifiable;
        }

        /// <summary>
        /// Exécute la commande
        /// </summary>
        /// <param name="parameter">Paramètre de la commande</param>
        public void Execute(object parameter)
        {
            if (parameter is Student student)
                Misc.Delete(student);
        }
    }
}
