namespace Exams.Commands
{
    /// <summary>
    /// Commande de téléchargement et d'installation d'un fournisseur de bulletins
    /// </summary>
    class ReportCardProviderDownloadCommand : CommandExtension<ReportCardProviderDownloadCommand>
    {
        public override void Execute(object parameter)
        {
            Misc.BeginReportCardProviderDownload();
        }
    }
}
