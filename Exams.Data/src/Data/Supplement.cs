namespace Exams.Data
{
    /// <summary>
    /// What an exam adds to one student's scores: a value and its reason.
    /// </summary>
    public class Supplement
    {
        public Supplement(Student student)
        {
            Student = student;
        }

        public Student Student { get; }

        public double Value
        {
            get => _value;
            set { _value = value; Modified?.Invoke(this, new ModificationEventArgs(1, this, value)); }
        }

        public string Reason
        {
            get => _reason;
            set { _reason = value; Modified?.Invoke(this, new ModificationEventArgs(2, this, value)); }
        }

        private double _value;
        private string _reason;

        public event ModificationEventHandler Modified;
    }
}
