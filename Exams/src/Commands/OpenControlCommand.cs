using Exams.Views;

namespace Exams.Commands
{
    /// <summary>
    /// Commande d'ouverture des contrôles
    /// </summary>
    class OpenControlCommand : CommandExtension<OpenControlCommand>
    {
        /// <summary>
        /// Exécute la commande
        /// </summary>
        /// <param name="parameter">Paramètre de la commande</param>
        public override void Execute(object parameter)
        {
            if (parameter == null)
                return;
            if (!Views.Viewer.Current.Switch(SheetType.Control))//Open control sheet
                Viewer.Current.SwitchToNewSheet(new ControlSheet());
        }
    }
}
