/*
 * A Person in the Teacher group; the parameterless constructor gives it a random "T"-prefixed Uid,
 * while the other keeps the given one.
 */
using System;

namespace Exams.Data
{
    [Serializable]
    public class Teacher : Person
    {
        public const string GROUP_NAME = "Teacher";

        public Teacher()
            : base(string.Empty)
        {
            SetId("T");
        }

        public Teacher(string uid, string firstName, string lastName)
            : base(firstName, lastName)
        {
            Uid = uid;
        }

        public override string GroupName => GROUP_NAME;
    }
}
