using Exams.Data;

namespace Exams.Commands
{
    /// <summary>
    /// Commande d'ajout d'une un famille de matière
    /// </summary>
    class AddModuleFamilyCommand : CommandExtension<AddModuleFamilyCommand>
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
            Misc.AddModuleFamily(parameter as SessionBase);
        }
    }
}
