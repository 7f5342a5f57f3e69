using static Exams.Misc;

namespace Exams.Commands
{
    /// <summary>
    /// Commande de modification des information sur l'emplacement physique de l'école
    /// </summary>
    class EditSchoolLocationCommand : CommandExtension<EditSchoolLocationCommand>
    {
        /// <summary>
        /// Exécute la commande
        /// </summary>
        /// <param name="parameter">Paramètre de la commande</param>
        public override void Execute(object parameter)
        {
            Misc.EditSchoolLocation();
        }
    }
}
