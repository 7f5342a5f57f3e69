using Exams.Data;
using System;
using System.Linq;

namespace Exams.Commands
{
    /// <summary>
    /// Represents a command that is used to change the order of a given module family
    /// </summary>
    class MoveModuleFamilyUpCommand : CommandExtension<MoveModuleFamilyUpCommand>
    {
        public override bool CanExecute(object parameter) => true;

        public override void Execute(object parameter)
        {
            // Check the parameter value
            var family = parameter as ModuleFamily;
            if (family == null)
                return;
            var session = Document.Current.Instance.Sessions.First(x => x.ModuleFamilies.Contains(family));

            if (session.IsModifiable)
            {
                // Update the index
                var idi = session.ModuleFamilies.IndexOf(family);

                // Check the index value
                if (idi > 0)
                    // Remove and insert
                    session.ModuleFamilies.Move(idi, idi - 1);
            }
        }
    }
}
