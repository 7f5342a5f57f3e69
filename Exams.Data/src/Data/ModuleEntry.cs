/*
 * Pairs a student with a module as an entry; the second constructor also sets Uid from the given
 * id once the base constructor has run.
 */
using Exams.Data;

namespace Exams.Data
{
    public class ModuleEntry : EntryBase
    {
        public ModuleEntry(Student student, ModuleBase module)
        : base(student)
        {
            Module = module;
        }

        public ModuleEntry(string id, Student student, ModuleBase module)
        : base(student)
        {
            Uid = id;
            Module = module;
        }

        // Properties
        public ModuleBase Module { get; }
    }
}
