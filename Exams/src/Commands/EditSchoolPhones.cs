using static Exams.Misc;

namespace Exams.Commands
{
    /// <summary>
    /// Commande de modification des infos sur les numéros de téléphone de l'école
    /// </summary>
    class EditSchoolPhones : CommandExtension<EditSchoolPhones>
    {
        /// <summary>
        /// Exécute la commande
        /// </summary>
        /// <param name="parameter">Paramètre de la commande</param>
        public override void Execute(object parameter)
        {
            Misc.EditSchoolPhones();
        }
    }
}
