using Exams.Data;
using System;
using System.Linq;

namespace Exams.Commands
{
    /// <summary>
    /// Commande de suppresion d'une famille de matière
    /// </summary>
    class DeleteModuleFamilyCommand : CommandExtension<DeleteModuleFamilyCommand>
    {
        /// <summary>
        /// Détermine si la commande peut être exécutée
        /// </summary>
        /// <param name="parameter">Paramètre de la commande</param>
        /// <returns>Vraie si la commande peut être exécutée, fausse autrement</returns>
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Exécute la commande
        /// </summary>
        /// <param name="parameter">Paramètre de la commande</param>
        public override void Execute(object parameter)
        {
            if (parameter is ModuleFamily family)
                Misc.Delete(Document.Current.Instance.Sessions.First(x => x.ModuleFamilies.Contains(family)), family);
        }
    }
}
