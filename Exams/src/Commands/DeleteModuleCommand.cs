using Exams.Data;

namespace Exams.Commands
{
    using System.Windows;
    using Exams.Views;

    class DeleteModuleCommand : CommandExtension<DeleteModuleCommand>
    {
        /// <summary>
        /// Always returns true
        /// </summary>
        public override bool CanExecute(object parameter) => true;

        /// <summary>
        /// Delete the module passed as parameter
        /// </summary>
        public override void Execute(object parameter)
        {
            Misc.Delete(parameter as ModuleBase);
        }
    }
}
