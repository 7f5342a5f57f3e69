using Exams.Data;

namespace Exams.Commands
{
    /// <summary>
    /// Commande de modification d'une session
    /// </summary>
    class EditSessionCommand : CommandExtension<EditSessionCommand>
    {
        /// <summary>
        /// Exécute la commande
        /// </summary>
        /// <param name="parameter">Paramètre de la commande</param>
        public override void Execute(object parameter)
        {
            Misc.Edit(parameter as SessionBase);
        }
    }
}
