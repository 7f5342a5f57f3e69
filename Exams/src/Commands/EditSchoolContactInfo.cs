namespace Exams.Commands
{
    /// <summary>
    /// Commande de modification des informations de contact de l'école
    /// </summary>
    class EditSchoolContactInfo : CommandExtension<EditSchoolContactInfo>
    {
        /// <summary>
        /// Exécutee la commande
        /// </summary>
        /// <param name="parameter">Paramètre de la commande</param>
        public override void Execute(object parameter)
        {
            Misc.EditSchoolEmails();
        }
    }
}
