using System;

namespace Exams.Commands
{
    using Exams.Data;

    class MoveModuleUpCommand : CommandExtension<MoveModuleUpCommand>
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

                // Check whether the current index of the module is less than 1
                // in this case the module is already in the first position
                if (mi > 0)
                    // Adjust the index
                    mode.Instance.Modules.Move(mi, mi - 1);
            }
        }
    }
}
