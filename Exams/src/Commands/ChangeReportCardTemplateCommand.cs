using Exams.ReportCard;
using static Exams.Misc;

namespace Exams.Commands
{
    /// <summary>
    /// Commande de changement de modèle de bulletin
    /// </summary>
    internal class ChangeReportCardTemplateCommand : CommandExtension<Commands.ChangeReportCardTemplateCommand>
    {
        /// <summary>
        /// Exécute la commande
        /// </summary>
        /// <param name="parameter">Paramètre de la commande</param>
        public override void Execute(object parameter)
        {
            if (parameter is IUnifiedLocalReportCardTemplate template && Views.Viewer.Current?.Sheet is Views.ReportCardSheet sheet)
                sheet.Model.Template = template;
        }
    }
}
