using System;

namespace Exams.Commands
{
    using Exams.Data;

    class MoveModuleDownCommand : CommandExtension<MoveModuleDownCommand>
    {
        public override bool CanExecute(object parameter) => true;

        public override void Execute(object parameter)
        {
            // Perform the casts
            var mod = parameter as ModuleBase;
            var mode = mod as ModuleA;

            // Check the parameter value
            if (mode != null)
            {
                int mi = mode.Instance.Modules.IndexOf(mod);

                // Check whether the current position of this module
                // is inside the list of modules or not
                if (mi < mode.Instance.Modules.Count - 1)
                    // Adjust the index
                    mode.Instance.Modules.Move(mi, mi + 1);
            }
        }
    }
}
