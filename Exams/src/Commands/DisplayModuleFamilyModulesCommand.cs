using Exams.Data;
using Exams.Views;
using System;
using System.Linq;
using System.Windows.Input;

namespace Exams.Commands
{
    /// <summary>
    /// Commande d'affichage des matières d'une famille de matière
    /// </summary>
    class DisplayModuleFamilyModulesCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Détermine si la commande peut être exécutée
        /// </summary>
        /// <param name="parameter">Paramètre de la commande</param>
        /// <returns>Vraie si la commande peut être exécutée, fausse autrement</returns>
        public bool CanExecute(object parameter)
        {
            return true;
        }
        /// <summary>
        /// Exécute la commande
        /// </summary>
        /// <param name="parameter">Paramètre de la commande</param>
        public void Execute(object parameter)
        {
            if (parameter is ModuleFamily f)
            {
                var modules = Document.Current.Instance.Sessions.First(x => x.ModuleFamilies.Contains(f)).Modules.Where(x => x.Family == f).ToArray();
                if (modules.Any())
                    new ModuleDisplay(Properties.Resources.Subjects, modules).ShowDialog();
            }
        }
    }
}
