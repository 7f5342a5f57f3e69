using Exams.Data;

namespace Exams.Commands
{
    /// <summary>
    /// Commande de modification des pondérations
    /// </summary>
    class AveragesEditionCommand : CommandExtension<AveragesEditionCommand>
    {
        /// <summary>
        /// Exécute la commande
        /// </summary>
        /// <param name="parameter">Paramètre de la commande</param>
        public override void Execute(object parameter)
        {
            if (Document.Current.Instance.IsModifiable)
                Misc.EditAverages();
        }
    }
}
