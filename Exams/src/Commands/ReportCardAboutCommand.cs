using Exams.ReportCard;
using Exams.Views;

namespace Exams.Commands
{
    /// <summary>
    /// Commande d'affichage des informations sur le modèle de bulletin
    /// </summary>
    class ReportCardAboutCommand : CommandExtension<ReportCardAboutCommand>
    {
        /// <summary>
        /// Exécute la commande
        /// </summary>
        /// <param name="parameter">Paramètre de la commande</param>
        public override void Execute(object parameter)
        {
            if (parameter is IUnifiedLocalReportCardTemplate template)
            {
                new ReportCardTemplateAbout(template).ShowDialog();
            }
        }
    }
}
