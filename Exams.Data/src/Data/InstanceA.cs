/*
 * A class whose sessions share its modules and module families. Adding or removing a module is
 * raised as ModulesCollectionModified with action ModificationAction.Added or Removed and the module as parameter; moving one
 * raises nothing but the collection's own change. Removing a family takes it off the modules that
 * had it.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Exams.Data
{
    public abstract class InstanceA : InstanceBase
    {
        protected InstanceA(string id, string type, string name, double ceiling)
            : base(id, type, name, ceiling)
        {
            _init();
        }

        protected InstanceA(string type, string name, double ceiling)
            : base(type, name, ceiling)
        {
            _init();
        }

        public ObservableCollection<ModuleBase> Modules { get; } = new ObservableCollection<ModuleBase>();

        public ObservableCollection<ModuleFamily> ModuleFamilies { get; } = new ObservableCollection<ModuleFamily>();

        public event ModificationEventHandler ModulesCollectionModified;

        private void _init()
        {
            Modules.CollectionChanged += Modules_CollectionChanged;
            ModuleFamilies.CollectionChanged += ModuleFamilies_CollectionChanged;
        }

        private void Modules_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add: ModulesCollectionModified?.Invoke(this, new ModificationEventArgs(ModificationAction.Added, Modules, this, e.NewItems[0])); break;
                case NotifyCollectionChangedAction.Remove: ModulesCollectionModified?.Invoke(this, new ModificationEventArgs(ModificationAction.Removed, Modules, this, e.OldItems[0])); break;
            }
        }

        private void ModuleFamilies_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action != NotifyCollectionChangedAction.Remove)
                return;
            foreach (var module in Modules)
                if (module.Family == e.OldItems[0] as ModuleFamily)
                    module.Family = null;
        }
    }
}
