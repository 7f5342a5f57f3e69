using Exams.Data;
using System;
using System.Linq;

namespace Exams.Commands
{
    /// <summary>
    /// Represents a command that is used to change the order of a given module family
    /// </summary>
    class MoveModuleFamilyDownCommand : CommandExtension<MoveModuleFamilyDownCommand>
    {
        public override bool CanExecute(object parameter) => true;

        public override void Execute(object parameter)
        {
            // Check the parameter value
            if(parameter is ModuleFamily family)
            {
                // Get the parent session containing the module family
                var session = Document.Current.Instance.Sessions.First(x => x.ModuleFamilies.Contains(family));

                if(session.IsModifiable)
                {
                    // Update the index
                    var idi = session.ModuleFamilies.IndexOf(family);

                    // Check the index value
                    if (idi < session.ModuleFamilies.Count - 1)
                        // Remove and insert
                        session.ModuleFamilies.Move(idi, idi + 1);
                }
            }
        }
    }
}
