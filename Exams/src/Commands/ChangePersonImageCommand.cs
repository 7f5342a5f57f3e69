/*
 * Command that starts an image change for its parameter through ImageHub, then raises Person's
 * image-changed notification.
 */
using Exams.Data;

namespace Exams.Commands
{
    /// <summary>
    /// Commande de modification de l'image d'une personne
    /// </summary>
    class ChangePersonImageCommand : CommandExtension<ChangePersonImageCommand>
    {
        public override bool CanExecute(object parameter)
        {
            return true;
        }
        public override void Execute(object parameter)
        {
            ImageHub.BeginImageChange(parameter as IIdentifiable);
            // The "as" cast gives null when the parameter is not a Person.
            Person.RaiseImageChanged(parameter as Person);
        }
    }
}
