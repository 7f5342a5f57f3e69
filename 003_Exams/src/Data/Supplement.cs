namespace Exams.Data
{
    /// <summary>
    /// What an exam adds to one student's scores. It holds no value yet.
    /// </summary>
    public class Supplement
    {
        public Supplement(Student student)
        {
            Student = student;
        }

        public Student Student { get; }

        public event ModificationEventHandler Modified;
    }
}
