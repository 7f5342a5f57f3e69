namespace Exams.Commands
{
    /// <summary>
    /// Commande d'évaluation d'un élève, en fonction d'une matière, d'une instance ou d'une session
    /// </summary>
    class AssessCommand : CommandExtension<AssessCommand>
    {
        /// <summary>
        /// Détermine si la commande peut être exécutée
        /// </summary>
        /// <param name="parameter">Paramètre de la commande</param>
        /// <returns>Vraie si la commande peut être exécutée, fausse autrement</returns>
        public override bool CanExecute(object parameter)
        {
            return parameter is Data.SessionBase || parameter is Data.InstanceBase || parameter is Data.ModuleBase;
        }

        /// <summary>
        /// Exécute la commande
        /// </summary>
        /// <param name="parameter">Paramètre de la commande</param>
        public override void Execute(object parameter)
        {
            if (!Views.Viewer.Current.Switch(SheetType.Assessment, parameter))//Open assessment
            {
                Views.AssessmentSheet ns = new Views.AssessmentSheet(true);
                if (parameter is Data.ModuleBase module)
                    ns.Model.Module = module;
                else if (parameter is Data.SessionBase session)
                    ns.Model.Session = session;
                Views.Viewer.Current.Sheets.Add(ns);
                Views.Viewer.Current.Switch(ns);
            }
        }
    }
}
