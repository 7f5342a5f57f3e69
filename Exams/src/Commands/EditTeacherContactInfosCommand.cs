using Exams.Data;
using Exams.Views;
using System.Windows.Controls;

namespace Exams.Commands
{
    /// <summary>
    /// Commande de modification des informations de contact du professeur
    /// </summary>
    class EditTeacherContactInfosCommand : CommandExtension<EditTeacherContactInfosCommand>
    {
        /// <summary>
        /// Exécute la commande
        /// </summary>
        /// <param name="parameter">Paramètre de la commande</param>
        public override void Execute(object parameter)
        {
            Misc.EditTeacherContactInfo();
        }
    }
}
