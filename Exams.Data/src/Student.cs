/*
 * Represents a student as a person in the "Student" group. The first two constructors call SetId
 * with the "S" prefix, while the third keeps a uid given by the caller.
 */
using Exams.Data;
using System;

namespace Exams
{
    [Serializable]
    public class Student : Person
    {
        public const string GROUP_NAME = "Student";
        private string _nationalId;

        public Student(string fullName)
            : base(fullName)
        {
            SetId("S");
        }

        public Student(string firstName, string lastName, Sex sex, DateTime? birthdate)
            : base(firstName, lastName, sex, birthdate)
        {
            SetId("S");
        }

        public Student(string uid, string firstName, string lastName, Sex sex, DateTime? birthdate)
            : base(firstName, lastName, sex, birthdate)
        {
            // The caller's uid is used as is, and SetId is not called.
            Uid = uid;
        }

        public override string GroupName => GROUP_NAME;

        /// <summary>
        /// PropertyChanged is raised only when the new value differs from the stored one.
        /// </summary>
        public string NationalId { get => _nationalId; set { if (value != _nationalId) { _nationalId = value; OnPropertyChanged(); } } }
    }
}
