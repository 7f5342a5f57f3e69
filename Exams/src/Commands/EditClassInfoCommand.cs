using Exams.Views;
using System.Windows.Controls;

namespace Exams.Commands
{
    /// <summary>
    /// Commande de modification des infos générales d'une classe
    /// </summary>
    class EditClassInfoCommand : CommandExtension<EditClassInfoCommand>
    {
        /// <summary>
        /// Exécute la commande
        /// </summary>
        /// <param name="parameter">Paramètre de la commande</param>
        public override void Execute(object parameter)
        {
            if (Document.Current.Instance.IsModifiable)
                Misc.EditClass();
        }
    }
}
