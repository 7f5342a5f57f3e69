using Exams.Data;
using Exams.Models;
using Exams.ReportCard;
using Exams.Views;

namespace Exams.Commands
{
    class ReportCardUserManualCommand : CommandExtension<ReportCardUserManualCommand>
    {
        /// <summary>
        /// Executes a command that requires a report card context as execution parameter
        /// </summary>
        /// <param name="parameter"></param>
        public override void Execute(object parameter)
        {
            if (parameter is IUnifiedLocalReportCardTemplate card && Viewer.Current.Switch(SheetType.ReportCardHelp, card) == false)
                // Create the sheet
                Viewer.Current.SwitchToNewSheet(new ReportCardHelpSheet(card));
        }
    }
}
