using Exams.Commands;
using Exams.Data;
using Exams.ReportCard;
using Exams.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace Exams.Views
{
    /// <summary>
    /// Representa una base para mostrar los datos de un estudiantes en una vista representativa.
    /// </summary>
    public class StudentViewBase : ContentControl
    {
        /// <summary>
        /// Inicializa una instancia de esta clase.
        /// </summary>
        public StudentViewBase()
        {
            Instance = Document.Current.Instance;
            _setCommands();
        }

        #region Dependency Properties

        /// <summary>
        /// Representa la Dependency Propery que controla el valor de la propiedad
        /// <see cref="NoResult"/>
        /// </summary>
        public static readonly DependencyProperty NoResultProperty =
            DependencyProperty.Register("NoResult",
                typeof(bool), typeof(StudentViewBase),
                new PropertyMetadata(false));

        /// <summary>
        /// Representa la Dependency Property para la propiedad <see cref="Instance"/>
        /// </summary>
        public static readonly DependencyProperty InstanceProperty =
            DependencyProperty.Register("Instance",
                typeof(InstanceBase), typeof(StudentViewBase),
                new PropertyMetadata(null));

        /// <summary>
        /// Representa la dependency Property para la propiedad <see cref="Selector"/>
        /// </summary>
        public static readonly DependencyProperty SelectorProperty =
            DependencyProperty.Register("Selector",
                typeof(System.Windows.Controls.Primitives.Selector), typeof(StudentViewBase),
                new PropertyMetadata(null));

        /// <summary>
        /// Representa la Dependency Property para la propiedad <see cref="DeleteStudentCommand"/>
        /// </summary>
        public static readonly DependencyProperty DeleteStudentCommandProperty =
            DependencyProperty.Register("DeleteStudentCommand",
                typeof(ICommand), typeof(StudentViewBase),
                new PropertyMetadata(null));

        /// <summary>
        /// Representa la Dependency Property para la propiedad <see cref="EditStudentCommand"/>
        /// </summary>
        public static readonly DependencyProperty EditStudentCommandProperty =
            DependencyProperty.Register("EditStudentCommand",
                typeof(ICommand), typeof(StudentViewBase),
                new PropertyMetadata(null));

        #endregion Dependency Properties

        #region PROPERTIES

        /// <summary>
        /// Obtiene o establece un ViewModel que controla detalladamente la propiedad
        /// <see cref="Selector"/>
        /// </summary>
        public StudentsDisplayModel ParentModel { get; set; }

        /// <summary>
        /// Permite obtener o establecer un valor indicando si no existe ningún resultado que mostrar.
        /// <para>Este valor determina el tipo de plantilla que utilizará esta clase.</para>
        /// </summary>
        public bool NoResult
        {
            get { return (bool)GetValue(NoResultProperty); }
            set { SetValue(NoResultProperty, value); }
        }

        /// <summary>
        /// Permite obtener o establecer la colección de estudiantes y demás configuraciones.
        /// </summary>
        public InstanceBase Instance
        {
            get { return (InstanceBase)GetValue(InstanceProperty); }
            set { SetValue(InstanceProperty, value); }
        }

        /// <summary>
        /// Permite obtener o establecer el control selector proveedor de datos para esta clase.
        /// </summary>
        public System.Windows.Controls.Primitives.Selector Selector
        {
            get { return (System.Windows.Controls.Primitives.Selector)GetValue(SelectorProperty); }
            set { SetValue(SelectorProperty, value); }
        }

        #endregion PROPERTIES

        #region COMMANDS

        /// <summary>
        /// Obtiene o establece el comando para eliminar estudiantes.
        /// </summary>
        public ICommand DeleteStudentCommand
        {
            get { return (ICommand)GetValue(DeleteStudentCommandProperty); }
            set { SetValue(DeleteStudentCommandProperty, value); }
        }

        /// <summary>
        /// Obtiene o establece el comando para editar estudiantes.
        /// </summary>
        public ICommand EditStudentCommand
        {
            get { return (ICommand)GetValue(EditStudentCommandProperty); }
            set { SetValue(EditStudentCommandProperty, value); }
        }

        /// <summary>
        /// Define los comandos que utiliza esta vista.
        /// </summary>
        private void _setCommands()
        {
            EditStudentCommand = new BasicCommand(x => _editStudent());
            DeleteStudentCommand = new BasicCommand(x => _deleteStudent());
        }

        private void _deleteStudent()
        {
            var t = GetSelectedStudents()?.ToList();
            if (t != null && t.Any())
            {
                var first = Instance.Students.IndexOf(t.ElementAt(0));

                if (Instance.IsModifiable)
                {
                    Misc.Delete(t);
                    if (Instance.Students.Count > first)
                    {
                        ParentModel.Student = Instance.Students[first];
                    }
                    else
                    {
                        while (Instance.Students.Count <= first)
                        {
                            first--;
                        }
                        if (first > -1 && Instance.Students.Count > first)
                        {
                            ParentModel.Student = Instance.Students[first];
                        }
                    }
                }
            }
        }

        private void _editStudent()
        {
            if (Instance.IsModifiable && ParentModel.Student != null)
            {
                (Viewer.Current.Sheet as StudentsSheet)?.Model.Edition.BeginEdit(ParentModel.Student);
            }
        }

        #endregion COMMANDS

        internal virtual void OnImageChanged(Student student)
        {
        }

        internal virtual IEnumerable<Student> GetSelectedStudents()
        {
            return null;
        }

        internal virtual ICollectionView GetStudentsCollectionView()
        {
            return CollectionViewSource.GetDefaultView(Instance.Students);
        }

        internal virtual IEnumerable<Student> GetVisibleStudents()
        {
            return GetStudentsCollectionView().Cast<Student>();
        }
    }
}
