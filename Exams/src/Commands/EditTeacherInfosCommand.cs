namespace Exams.Commands
{
    /// <summary>
    /// Commande de modification des information sur les identifiants des professeur de l'école
    /// </summary>
    class EditTeacherInfosCommand : CommandExtension<EditTeacherInfosCommand>
    {
        /// <summary>
        /// Exécute la commande
        /// </summary>
        /// <param name="parameter">Paramètre de la commande</param>
        public override void Execute(object parameter)
        {
            Misc.EditTeacherIdInfo();
        }
    }
}
