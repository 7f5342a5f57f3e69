using Exams.Commands;
using Exams.Data;
using System.Windows.Input;

namespace Exams.Views
{
    /// <summary>
    /// The general page of the control sheet: the class, the school, the teacher and the averages,
    /// each with the commands that edit them, and the lock and seal of the class.
    /// </summary>
    public partial class ControlGeneralPage : ControlPageBase
    {
        public ControlGeneralPage(InstanceBase instance)
        {
            Instance = instance;
            EditLogoCommand = new BasicCommand(x => Misc.EditSchoolLogo());
            LockCommand = new BasicCommand(x => { if (Instance.IsLocked) Misc.Unlock(Instance); else Misc.Lock(Instance); });
            SealCommand = new BasicCommand(x => { if (Instance.IsSealed) Misc.UnsealClass(Instance); else Misc.SealClass(Instance); });
            InitializeComponent();
        }

        public InstanceBase Instance { get; }

        public ICommand EditLogoCommand { get; }

        public ICommand LockCommand { get; }

        public ICommand SealCommand { get; }
    }
}
