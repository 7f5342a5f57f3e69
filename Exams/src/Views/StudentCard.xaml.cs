/*
 * Shows one student's card. Assigning Student triggers Refresh, which recomputes a flag the XAML
 * can bind to. A command built in the constructor flips the student's sex when the current
 * instance allows changes. The instance is read from Document.Current once, and
 * ImageHub.Initialize runs right after InitializeComponent. Custom properties and their
 * availability flag are filled together from the document's custom-property service.
 */
using Exams.Commands;
using Exams.Controls;
using Exams.Data;
using Exams.ViewModels;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Exams.Views
{
    public partial class StudentCard : UserControl
    {
		#region Properties

		/// <summary>
		/// Bindable command that lets the XAML trigger the sex toggle; the constructor assigns its
		/// value.
		/// </summary>
		public static readonly DependencyProperty EditSexCommandProperty = DependencyProperty.Register(nameof(EditSexCommand), typeof(ICommand), typeof(StudentCard));
		public ICommand EditSexCommand
		{
			get { return (ICommand)GetValue(EditSexCommandProperty); }
			set { SetValue(EditSexCommandProperty, value); }
		}

		public static readonly DependencyProperty InstanceProperty = DependencyProperty.Register(nameof(Instance), typeof(InstanceBase), typeof(StudentCard));
        public InstanceBase Instance
        {
            get { return (InstanceBase)GetValue(InstanceProperty); }
            set { SetValue(InstanceProperty, value); }
        }

        /// <summary>
        /// Changing Student runs _studentChanged, which refreshes the derived HasLastName flag.
        /// Setting the same value again raises no callback.
        /// </summary>
        public static readonly DependencyProperty StudentProperty = DependencyProperty.Register(nameof(Student), typeof(Student), typeof(StudentCard), new FrameworkPropertyMetadata(null, _studentChanged));
        public Student Student
		{
			get { return (Student)GetValue(StudentProperty); }
			set { SetValue(StudentProperty, value); }
		}
		private static void _studentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as StudentCard).Refresh();
		}

		internal void OnImageChanged(Student student)
		{
		}

		public static readonly DependencyProperty DataProperty = DependencyProperty.Register("Data", typeof(IEnumerable<object>), typeof(StudentCard));
        public IEnumerable<object> Data
        {
            get { return (IEnumerable<object>)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        /// <summary>
        /// Deletes the file at s only when a file exists at that path.
        /// </summary>
        private void _deleteIfExists(string s)
        {
            if (System.IO.File.Exists(s)) System.IO.File.Delete(s);
        }

		public static readonly DependencyProperty HasImageProperty = DependencyProperty.Register("HasImage", typeof(bool), typeof(StudentCard), new FrameworkPropertyMetadata(false));
		public bool HasImage
		{
			get { return (bool)GetValue(HasImageProperty); }
			set { SetValue(HasImageProperty, value); }
		}
		
        private static void _indexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PreferenceFactory.Save(d as IPreferences);
        }

		public static readonly DependencyProperty CustomPropertiesProperty = DependencyProperty.Register("CustomProperties", typeof(IEnumerable<object>), typeof(StudentCard));
		public IEnumerable<object> CustomProperties
		{
			get { return (IEnumerable<object>)GetValue(CustomPropertiesProperty); }
			set { SetValue(CustomPropertiesProperty, value); }
		}
		/// <summary>
		/// Both properties are set together, so HasAdditionalInformation is true exactly when the
		/// service returns at least one item. Any requires GetData to return a non-null sequence.
		/// </summary>
		private void _setCustomProperties()
		{
			CustomProperties = Document.Current.CustomPropertiesService.GetData(Student);
			HasAdditionalInformation = CustomProperties.Any();
		}
		
		public static readonly DependencyProperty HasLastNameProperty = DependencyProperty.Register("HasLastName", typeof(bool), typeof(StudentCard), new FrameworkPropertyMetadata(false));
		public bool HasLastName
		{
			get { return (bool)GetValue(HasLastNameProperty); }
			set { SetValue(HasLastNameProperty, value); }
		}

		public static readonly DependencyProperty HasAdditionalInformationProperty = DependencyProperty.Register("HasAdditionalInformation", typeof(bool), typeof(StudentCard), new FrameworkPropertyMetadata(false));
		public bool HasAdditionalInformation
		{
			get { return (bool)GetValue(HasAdditionalInformationProperty); }
			set { SetValue(HasAdditionalInformationProperty, value); }
		}

		#endregion

		public StudentCard()
        {
            InitializeComponent();
			ImageHub.Initialize();

			// Captured once: later clicks check IsModifiable on this instance, not on whatever
			// Document.Current holds at click time.
			Instance = Document.Current.Instance;

			// The command parameter is ignored. When the instance is modifiable, Male becomes
			// Female and any other value becomes Male, so a Female student turns Male.
			EditSexCommand = new BasicCommand(x =>
			{
				if(Instance.IsModifiable)
				{
					Student.Sex = Student.Sex == Sex.Male ? Sex.Female : Sex.Male;
				}
			});
		}

        /// <summary>
        /// With no student the method returns early and HasLastName keeps its previous value.
        /// Otherwise a last name of only whitespace, such as "  ", counts as missing, and the custom
        /// properties are read again.
        /// </summary>
        public void Refresh()
        {
            if (Student == null) return;

			HasLastName = string.IsNullOrWhiteSpace(Student.LastName) == false;
            _setCustomProperties();
        }
    }
}
