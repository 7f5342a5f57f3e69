using Exams.Data;

namespace Exams.Commands
{
    /// <summary>
    /// Commande de modification d'une matière
    /// </summary>
    class EditModuleCommand : CommandExtension<EditModuleCommand>
    {
        /// <summary>
        /// Détermine si la commande peut être exécutée
        /// </summary>
        /// <param name="parameter">Paramètre de la commande</param>
        /// <returns>Vraie si la commande peut être exécutée, fausse autrement</returns>
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Exécute la commande
        /// </summary>
        /// <param name="parameter">Paramètre de la commande</param>
        public override void Execute(object parameter)
        {
            Misc.Edit(parameter as ModuleA1);
        }
    }
}
