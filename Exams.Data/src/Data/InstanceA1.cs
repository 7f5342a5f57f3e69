namespace Exams.Data
{
    public class InstanceA1 : InstanceA
    {
        public const string TYPE = "Instance.A1";

        public InstanceA1(string name, double ceiling)
            : base(TYPE, name, ceiling)
        {
            _init();
        }

        public InstanceA1(string id, string name, double ceiling)
            : base(id, TYPE, name, ceiling)
        {
            _init();
        }

        /// <summary>
        /// A new class makes sessions, exams and modules of its own kind; a loaded file may set other types.
        /// </summary>
        private void _init()
        {
            SessionType = SessionA1.TYPE;
            ExamType = ExamA1.TYPE;
            ModuleType = ModuleA1.TYPE;
        }
    }
}
