namespace Exams.Commands
{
    /// <summary>
    /// Commande d'ajout d'une session
    /// </summary>
    class AddSessionCommand : CommandExtension<AddSessionCommand>
    {
        /// <summary>
        /// Détermine si la commande peut être exécutée
        /// </summary>
        /// <param name="parameter">Paramètre de la commande</param>
        /// <returns>Vraie si la commande peut être exécutée, fausse autrement</returns>
        public override bool CanExecute(object parameter)
        {
            if (Document.Current == null)
                return false;
            return Document.Current.Instance.IsModifiable;
        }

        /// <summary>
        /// Exécute la commande
        /// </summary>
        /// <param name="parameter">Paramètre de la commande</param>
        public override void Execute(object parameter)
        {
            Misc.AddSession();
        }
    }
}
