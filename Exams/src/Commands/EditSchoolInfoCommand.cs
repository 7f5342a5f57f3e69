namespace Exams.Commands
{
    /// <summary>
    /// Commande de modification du type d'école
    /// </summary>
    class EditSchoolInfoCommand : CommandExtension<EditSchoolInfoCommand>
    {
        /// <summary>
        /// Exécute la commande
        /// </summary>
        /// <param name="parameter">Paramètre de la commande</param>
        public override void Execute(object parameter)
        {
            Misc.EditSchoolInfo();
        }
    }
}
