/*
 * Backs a page that manages an instance's modules and module families, with at most one module or
 * one family selected at a time. The Module and ModuleFamily callbacks enforce that exclusivity,
 * keep the two selection flags in step and rebuild FamilyModules, which lists the modules
 * belonging to the selected family. Delete, edit and move all act on getSelection, so each handles
 * whichever kind is selected. Changes go through Misc helpers or History.Execute, after which the
 * page picks a new selection or refreshes FamilyModules.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Exams.Commands;
using Exams.Data;
using Exams.Views;

namespace Exams.ViewModels
{
    public class ControlModulesPageViewModel : DependencyObject
    {
        #region Static fields

        public static readonly DependencyProperty ModuleProperty = DependencyProperty.Register("Module",
            typeof(Data.ModuleBase), typeof(ControlModulesPageViewModel), new PropertyMetadata(null, _moduleChanged));
        public static readonly DependencyProperty ModuleFamilyProperty = DependencyProperty.Register("ModuleFamily",
            typeof(ModuleFamily), typeof(ControlModulesPageViewModel), new PropertyMetadata(null, _familyChanged));
        public static readonly DependencyProperty IsModuleSelectedProperty = DependencyProperty.Register("IsModuleSelected",
            typeof(Boolean), typeof(ControlModulesPageViewModel), new PropertyMetadata(false));
        public static readonly DependencyProperty IsModuleFamilySelectedProperty = DependencyProperty.Register("IsModuleFamilySelected",
            typeof(Boolean), typeof(ControlModulesPageViewModel), new PropertyMetadata(false));
        public static readonly DependencyProperty FamilyModulesProperty = DependencyProperty.Register("FamilyModules",
            typeof(ObservableCollection<ModuleBase>), typeof(ControlModulesPageViewModel));

        #endregion Static fields

        #region Constructors

        public ControlModulesPageViewModel(InstanceA instance)
        {
            Instance = instance;
            // FamilyModules must exist before any ModuleFamily change, since _familyChanged clears
            // it without a null check.
            FamilyModules = new ObservableCollection<ModuleBase>();

            // Preselects the first module, or none if the instance has no modules.
            Module = Instance.Modules.FirstOrDefault();
            _setCommands();
        }

        #endregion Constructors

        #region Properties

        public ModuleBase Module
        {
            get { return (ModuleBase)GetValue(ModuleProperty); }
            set { SetValue(ModuleProperty, value); }
        }
        private static void _moduleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var vm = d as ControlModulesPageViewModel;
            // Selecting a module deselects any family. Setting Module to null leaves the family
            // alone, which lets _familyChanged clear Module without triggering this callback
            // again.
            vm.IsModuleSelected = e.NewValue != null;
            if (e.NewValue != null)
            {
                vm.ModuleFamily = null;
            }
        }

        public ModuleFamily ModuleFamily
        {
            get { return (ModuleFamily)GetValue(ModuleFamilyProperty); }
            set { SetValue(ModuleFamilyProperty, value); }
        }
        private static void _familyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var vm = d as ControlModulesPageViewModel;
            // The list is cleared even on deselection, so FamilyModules is empty whenever no
            // family is selected.
            vm.FamilyModules.Clear();
            vm.IsModuleFamilySelected = e.NewValue != null;
            if (e.NewValue != null)
            {
                vm.Instance.Modules.Where(x => x.Family == (e.NewValue as ModuleFamily)).ToList().ForEach(x => vm.FamilyModules.Add(x));
                vm.Module = null;
            }
        }
        public bool IsModuleSelected
        {
            get { return (bool)GetValue(IsModuleSelectedProperty); }
            set { SetValue(IsModuleSelectedProperty, value); }
        }
        public bool IsModuleFamilySelected
        {
            get { return (bool)GetValue(IsModuleFamilySelectedProperty); }
            set { SetValue(IsModuleFamilySelectedProperty, value); }
        }

        public InstanceA Instance { get; }

        public ICommand DeleteCommand { get; private set; }
        public ICommand MoveUpCommand { get; private set; }
        public ICommand MoveDownCommand { get; private set; }
        public ICommand AddModuleCommand { get; private set; }
        public ICommand AddFamilyCommand { get; private set; }
        public ICommand AddModuleToFamilyCommand { get; private set; }
        public ICommand EditCommand { get; private set; }

        #endregion Properties

        #region Methods

        private void _setCommands()
        {
            DeleteCommand = new BasicCommand(_deleteModule, null);
            EditCommand = new BasicCommand(_editModule, null);
            MoveDownCommand = new BasicCommand(_movedown, null);
            MoveUpCommand = new BasicCommand(_moveup, null);
            AddModuleCommand = new BasicCommand(_addModule, null);
            AddFamilyCommand = new BasicCommand(_addFamily, null);
            AddModuleToFamilyCommand = new BasicCommand(_addModuleToFamily, null);
        }
        /// <summary>
        /// Does the same rebuild as _familyChanged, for when membership changes while the selected
        /// family stays the same and so no callback fires.
        /// </summary>
        private void refreshFamilyModulesList()
        {
            FamilyModules.Clear();
            if (ModuleFamily != null)
            {
                Instance.Modules.Where(x => x.Family == ModuleFamily).ToList().ForEach(y => FamilyModules.Add(y));
            }
        }
        private void _addModuleToFamily(object obj)
        {
            // Does nothing when the instance is not modifiable or when no family is selected.
            if (!Instance.IsModifiable)
                return;
            if (ModuleFamily != null)
            {
                // Candidates are all modules not already in this family, including those in other
                // families, which get moved. If there are none, no dialog opens.
                var items = Instance.Modules.Where(x => x.Family != ModuleFamily);
                if (!items.Any())
                    return;
                var dialog = new ItemSelectorDialog(items, true);
                dialog.ShowDialog();
                if (dialog.SelectedItems != null)
                {
                    var modules = dialog.SelectedItems.Cast<ModuleBase>().ToArray();
                    History.Execute(new EditCommand<ModuleBase>(modules, modules.Select(x => new System.Collections.Generic.Dictionary<string, object> { { "Family", ModuleFamily } }).ToArray()));
                }

                // Runs whether or not the dialog returned a selection.
                refreshFamilyModulesList();
            }
        }
        private void _addModule(object param)
        {
            Misc.AddModuleInto(Instance);
        }

        private void _deleteModule(object param)
        {
            var item = getSelection();
            if (item is ModuleBase module)
            {
                // The index is taken before deletion so the next selection can be chosen by
                // position in the shortened list.
                int index = Instance.Modules.IndexOf(module);
                Misc.Delete(Module);
                Module = LogicalSelector.GetSelection<ModuleBase>(Instance.Modules, index);
                // If no module is returned, a family is picked instead; selecting either one
                // clears the other through the callbacks.
                if (Module == null)
                {
                    ModuleFamily = LogicalSelector.GetSelection<ModuleFamily>(Instance.ModuleFamilies);
                }
            }
            else if (item is ModuleFamily family)
            {
                int index = Instance.ModuleFamilies.IndexOf(family);
                Misc.Delete(Instance, family);
                ModuleFamily = LogicalSelector.GetSelection<ModuleFamily>(Instance.ModuleFamilies, index);

                if (ModuleFamily == null)
                    Module = LogicalSelector.GetSelection<ModuleBase>(Instance.Modules);
            }
        }

        private void _editModule(object param)
        {
            var item = getSelection();
            // Only ModuleA1 modules are edited, so any other selected module type does nothing
            // here.
            if (item is ModuleA1 module)
                Misc.Edit(module);
            else if (item is ModuleFamily family)
                Misc.Edit(Instance, family);
        }

        private void _moveup(object param)
        {
            var item = getSelection();
            if (item is ModuleBase module)
            {
                // The flag is true for up; _movedown passes false.
                History.Execute(new MoveItems<ModuleBase>(Instance.Modules, true, module));
            }
            else if (item is ModuleFamily family)
            {
                History.Execute(new MoveItems<ModuleFamily>(Instance.ModuleFamilies, true, family));
            }
        }

        private void _movedown(object param)
        {
            var item = getSelection();
            if (item is ModuleBase module)
            {
                History.Execute(new MoveItems<ModuleBase>(Instance.Modules, false, module));
            }
            else if (item is ModuleFamily family)
            {
                History.Execute(new MoveItems<ModuleFamily>(Instance.ModuleFamilies, false, family));
            }
        }

        /// <summary>
        /// Module takes precedence over ModuleFamily. Null means nothing is selected, and every
        /// selection command then does nothing.
        /// </summary>
        private IIdentifiable getSelection()
        {
            if (Module != null) return Module;
            else if (ModuleFamily != null) return ModuleFamily;
            return null;
        }

        private void _addFamily(object obj)
        {
            Misc.AddModuleFamily(Instance);
        }

        #endregion Methods

        public ObservableCollection<ModuleBase> FamilyModules
        {
            get { return (ObservableCollection<ModuleBase>)GetValue(FamilyModulesProperty); }
            set { SetValue(FamilyModulesProperty, value); }
        }
    }
}
