/*
 * Backs the students sheet: the display of the class (layouts, search, selection, counts) and the
 * student form. Adding opens the form on a blank student; submitting a valid form adds the student
 * or applies the edit through the sheet's history and selects the student; cancelling closes the
 * form. A changed picture is passed on to the page that shows it.
 */
using Exams.Commands;
using Exams.Controls;
using Exams.Data;
using Exams.Views;
using System.Windows;
using System.Windows.Input;

namespace Exams.ViewModels
{
    public class StudentsSheetViewModel : DependencyObject
    {
        public StudentsSheetViewModel(InstanceBase instance, FilterBox filterBox)
        {
            Instance = instance;
            DisplayModel = new StudentsDisplayModel(instance, filterBox);
            Edition = new StudentEditionViewModel(instance);
            AddStudentCommand = new BasicCommand(x => { if (Instance.IsModifiable) Edition.BeginAdd(); });
            SubmitCommand = new BasicCommand(x => _submit());
            CancelCommand = new BasicCommand(x => Edition.StudentEditionModel = null);
            Person.ImageChanged += Person_ImageChanged;
        }

        public InstanceBase Instance { get; }

        /// <summary>
        /// Stays readable after Dispose, since the sheet saves its layout from it.
        /// </summary>
        public StudentsDisplayModel DisplayModel { get; }

        /// <summary>
        /// The form: its StudentEditionModel is null while no student is being added or edited.
        /// </summary>
        public StudentEditionViewModel Edition { get; }

        public ICommand AddStudentCommand { get; }

        public ICommand SubmitCommand { get; }

        public ICommand CancelCommand { get; }

        private void _submit()
        {
            var model = Edition.StudentEditionModel;
            if (model == null || !model.IsValid)
                return;
            var history = Viewer.Current.Sheet.History;
            if (model.IsEditing)
                model.EndEdit(history);
            else
                model.Add(history);
            Edition.StudentEditionModel = null;
            DisplayModel.Student = model.Student;
        }

        private void Person_ImageChanged(Person person)
        {
            if (person is Student student)
                DisplayModel.Page?.OnImageChanged(student);
        }

        public void Dispose()
        {
            Person.ImageChanged -= Person_ImageChanged;
            Edition.Dispose();
        }
    }
}
