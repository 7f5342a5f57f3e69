/*
 * Sets up a session from its InstanceA. It takes the instance's Modules and ModuleFamilies, adds
 * the students present at construction, and re-raises the instance's module-collection changes as
 * its own.
 */
namespace Exams.Data
{
    public class SessionA : SessionBase
    {
        protected SessionA(string type, InstanceA instance, string name)
        : base(type, instance, name)
        {
            _init();
        }

        protected SessionA(string uid, string type, InstanceA instance, string name)
        : base(uid, type, instance, name)
        {
            _init();
        }

        private void _init()
        {
            InstanceA instance = Instance as InstanceA;
            Modules = instance.Modules;
            ModuleFamilies = instance.ModuleFamilies;
            instance.ModulesCollectionModified += Instance_ModulesCollectionModified;
            foreach (var student in Instance.Students)
            {
                Students.Add(student);
            }
        }

        /// <summary>
        /// Forwards the same action and parameter, so session subscribers see module changes made
        /// on the instance.
        /// </summary>
        private void Instance_ModulesCollectionModified(object sender, ModificationEventArgs e)
        {
            RaiseModulesCollectionModified(e.Action, e.Parameter);
        }
    }
}
