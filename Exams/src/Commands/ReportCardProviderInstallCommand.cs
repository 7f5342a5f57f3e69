namespace Exams.Commands
{
    /// <summary>
    /// Commande d'installation d'un fournisseur de bulletins depuis un fichier zip
    /// </summary>
    class ReportCardProviderInstallCommand : CommandExtension<ReportCardProviderInstallCommand>
    {
        public override void Execute(object parameter)
        {
            Misc.BeginLocalReportCardProviderInstall();
        }
    }
}
