using System.Linq;
using System.Windows.Input;

namespace Exams.Commands
{
    /// <summary>
    /// Represents the command that is extended from the built-in ICommand
    /// </summary>
    internal interface IAppCommand : ICommand
    {
        /// <summary>
        /// Executes this command
        /// </summary>
        void Execute();
    }
}
