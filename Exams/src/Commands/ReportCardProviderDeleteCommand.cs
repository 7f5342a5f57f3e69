using Exams.Models;

namespace Exams.Commands
{
    /// <summary>
    /// Commande de suppression d'un fournisseur de bulletins, après confirmation
    /// </summary>
    class ReportCardProviderDeleteCommand : CommandExtension<ReportCardProviderDeleteCommand>
    {
        public override void Execute(object parameter)
        {
            if (parameter is IUnifiedLocalReportCardProvider provider)
                Forms.Confirm(Properties.Resources.Label_DeleteItemQuestion, () => ReportCardHub.Delete(provider), null, true);
        }
    }
}
