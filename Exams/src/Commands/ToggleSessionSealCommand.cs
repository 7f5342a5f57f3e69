using Exams.Data;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Exams.Commands
{
    /// <summary>
    /// Represents the toggle session command allowing to change the value of IsSealed for the
    /// session passed when executing a command
    /// </summary>
    class ToggleSessionSealCommand : ICommand
    {
        /// <summary>
        /// Always returns true because the sealing doesn't depend on the current state
        /// of the session is based on its last seal status
        /// </summary>
        public bool CanExecute(object parameter) => true;


        /// <summary>
        /// Executes the command passed as parameter
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute(object parameter)
        {
            // Set the values
            if (parameter is SessionBase session)
            {
                if(session.IsModifiable)
                {
                    // Seal the session since it ma be modifiable only when unsealed
                    // This prevents breaking the command conventions in cases where
                    // the user hasn't taken the time to notice the toggle
                    History.Execute(new EditCommand<SessionBase>(session, new Dictionary<string, object> { { "IsSealed", true } }));
                }
                else if (!session.IsLocked && session.Instance.IsModifiable)
                    History.Execute(new EditCommand<SessionBase>(session, new Dictionary<string, object> { { "IsSealed", !session.IsSealed } }));
            }
        }

        /// <summary>
        /// Unsupported event
        /// </summary>
        public event EventHandler CanExecuteChanged;
    }
}
