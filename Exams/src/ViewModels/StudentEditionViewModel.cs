/*
 * Backs the student editing screen: it holds the current StudentEditionModel, lets the user change
 * two name options and the set of displayed fields through InputForm dialogs, and persists those
 * three values as preferences. Preferences are read in the constructor and written on Dispose
 * under a fixed id, with the same keys in both directions. Changing either name option rebuilds
 * the edition model, keeping the student being edited if there is one.
 */
using Exams.Commands;
using System.Collections.Generic;
using System.Windows;

namespace Exams.ViewModels
{
    public class StudentEditionViewModel : DependencyObject, IPreferences
    {
        /// <summary>
        /// Instance is assigned before preferences load, and StudentEditionModel is still null
        /// then, so loading the name options runs OnPropertyChanged without rebuilding any model.
        /// </summary>
        public StudentEditionViewModel(Data.InstanceBase instance)
        {
            Instance = instance;
            setCommands();
            _setPreferences();
        }

        public Data.InstanceBase Instance { get; set; }

        private void setCommands()
        {
            ConfigCommand = new BasicCommand(x => _config(), null);
            EditFieldsCommand = new BasicCommand(x => _fields(), null);
        }

        /// <summary>
        /// Current add or edit model; BeginEdit, BeginAdd and the option handler replace it rather
        /// than change it.
        /// </summary>
        public static readonly DependencyProperty StudentEditionModelProperty =
            DependencyProperty.Register("StudentEditionModel", typeof(StudentEditionModel), typeof(StudentEditionViewModel),
                                        new PropertyMetadata(default(StudentEditionModel)));
        public StudentEditionModel StudentEditionModel
        {
            get { return (StudentEditionModel)GetValue(StudentEditionModelProperty); }
            set { SetValue(StudentEditionModelProperty, value); }
        }

        public static readonly DependencyProperty EditFieldsCommandProperty =
            DependencyProperty.Register("EditFieldsCommand", typeof(System.Windows.Input.ICommand), typeof(StudentEditionViewModel),
                                        new PropertyMetadata(null));
        public System.Windows.Input.ICommand EditFieldsCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(EditFieldsCommandProperty); }
            set { SetValue(EditFieldsCommandProperty, value); }
        }

        public static readonly DependencyProperty ConfigCommandProperty =
            DependencyProperty.Register("ConfigCommand", typeof(System.Windows.Input.ICommand), typeof(StudentEditionViewModel),
                                        new PropertyMetadata(default(System.Windows.Input.ICommand)));
        public System.Windows.Input.ICommand ConfigCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(ConfigCommandProperty); }
            set { SetValue(ConfigCommandProperty, value); }
        }

        /// <summary>
        /// Bit mask of shown fields: the fields dialog reads and writes bits 0 and 5 to 9. The
        /// default sets those bits and more, so every checkbox starts ticked.
        /// </summary>
        public static readonly DependencyProperty DisplayedFieldsProperty =
            DependencyProperty.Register("DisplayedFields", typeof(int), typeof(StudentEditionViewModel),
                                        new PropertyMetadata(0b1111111111111111111111111111));
        public int DisplayedFields { get { return (int)GetValue(DisplayedFieldsProperty); } set { SetValue(DisplayedFieldsProperty, value); } }

        public static readonly DependencyProperty IsFullNameOnlyProperty =
            DependencyProperty.Register("IsFullNameOnly", typeof(bool), typeof(StudentEditionViewModel),
                                        new PropertyMetadata(false));
        public bool IsFullNameOnly { get { return (bool)GetValue(IsFullNameOnlyProperty); } set { SetValue(IsFullNameOnlyProperty, value); } }


        public static readonly DependencyProperty IsIdenticalNamesAllowedProperty =
            DependencyProperty.Register("IsIdenticalNamesAllowed", typeof(bool), typeof(StudentEditionViewModel),
                                        new PropertyMetadata(false));
        public bool IsIdenticalNamesAllowed { get { return (bool)GetValue(IsIdenticalNamesAllowedProperty); } set { SetValue(IsIdenticalNamesAllowedProperty, value); } }

        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(StudentEditionViewModel),
                                        new PropertyMetadata(false));
        public bool IsReadOnly { get { return (bool)GetValue(IsReadOnlyProperty); } set { SetValue(IsReadOnlyProperty, value); } }

        /// <summary>
        /// Rebuilds the model only for the two name options and only when one exists; an edit keeps
        /// its Student, otherwise a fresh add model is made. The base call comes first so normal
        /// property handling still runs.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == IsFullNameOnlyProperty || e.Property == IsIdenticalNamesAllowedProperty)
            {
                if (StudentEditionModel == null) return;
                if (StudentEditionModel.IsEditing)
                    StudentEditionModel = new StudentEditionModel(this, Instance, StudentEditionModel.Student);
                else StudentEditionModel = new StudentEditionModel(this, Instance);
            }
        }

        /// <summary>
        /// Answers are read by position, 0 and 1, matching the order the checkboxes were added; an
        /// invalid result changes nothing.
        /// </summary>
        private void _config()
        {
            var frm = new InputForm();
            frm.AddCheckBox(Properties.Resources.Label_AllowIdenticalNames, IsIdenticalNamesAllowed);
            frm.AddCheckBox(Properties.Resources.Label_FullNamesOnly, IsFullNameOnly);
            frm.ShowDialog();
            if (frm.Result.IsValid)
            {
                // Each assignment that changes a value triggers OnPropertyChanged, so changing
                // both options rebuilds the model twice.
                IsIdenticalNamesAllowed = frm.Result.Get<bool>(0);
                IsFullNameOnly = frm.Result.Get<bool>(1);
            }
        }

        /// <summary>
        /// Maps six checkboxes to fixed bits: full name 0, id 5, birth date 6, place of birth 7,
        /// phone and address 8, email 9.
        /// </summary>
        private void _fields()
        {
            var fields = DisplayedFields;
            var frm = new InputForm();
            frm.AddCheckBox(Properties.Resources.Fullname, (fields & 0b1) != 0);
            frm.AddCheckBox(Properties.Resources.Id, (fields & 0b100000) != 0);
            frm.AddCheckBox(Properties.Resources.Birthdate, (fields & 0b1000000) != 0);
            frm.AddCheckBox(Properties.Resources.PlaceOfBirth, (fields & 0b10000000) != 0);
            frm.AddCheckBox(Properties.Resources.PhoneAddress, (fields & 0b100000000) != 0);
            frm.AddCheckBox(Properties.Resources.Email, (fields & 0b1000000000) != 0);
            frm.ShowDialog();
            // The mask is rebuilt from zero, so on a valid result any bit outside these six is
            // cleared; ticking only full name and email gives 1 | 512 = 513. An invalid result
            // leaves DisplayedFields unchanged.
            int result = 0;
            if (frm.Result.IsValid)
            {
                int index = 0;
                // index++ reads the answers in the order the checkboxes were added; a reorder must
                // be made in both lists.
                result = (frm.Result.Get<bool>(index++) ? (1 << 0) : 0)
                       | (frm.Result.Get<bool>(index++) ? (1 << 5) : 0)
                       | (frm.Result.Get<bool>(index++) ? (1 << 6) : 0)
                       | (frm.Result.Get<bool>(index++) ? (1 << 7) : 0)
                       | (frm.Result.Get<bool>(index++) ? (1 << 8) : 0)
                       | (frm.Result.Get<bool>(index++) ? (1 << 9) : 0);
                DisplayedFields = result;
            }
        }

        /// <summary>
        /// Starts editing the given student with a new model; BeginAdd below starts one with no
        /// student.
        /// </summary>
        internal void BeginEdit(Student student)
        {
            StudentEditionModel = new StudentEditionModel(this, Instance, student);
        }

        internal void BeginAdd()
        {
            StudentEditionModel = new StudentEditionModel(this, Instance);
        }

        /// <summary>
        /// Fixed key under which PreferenceFactory stores this screen's settings.
        /// </summary>
        public string PreferenceId { get; } = "Spaces/Students";

        /// <summary>
        /// Saves the current option values; anything changed after this call is not saved.
        /// </summary>
        public void Dispose()
        {
            PreferenceFactory.Save(this);
        }

        /// <summary>
        /// Keys and fallbacks match GetPreferences and the property defaults, so a missing
        /// preference gives the same state as a fresh instance.
        /// </summary>
        private void _setPreferences()
        {
            var pref = PreferenceFactory.Query(this);
            DisplayedFields = pref.Get("DisplayedFields", fallback: 0b1111111111111111111111111111);
            IsFullNameOnly = pref.Get("FullNameOnly", fallback: false);
            IsIdenticalNamesAllowed = pref.Get("AllowIdenticalNames", fallback: false);
        }

        /// <summary>
        /// Uses Add, so h must not already hold these keys; a Dictionary would throw on a
        /// duplicate.
        /// </summary>
        public void GetPreferences(IDictionary<string, object> h)
        {
            h.Add("DisplayedFields", DisplayedFields);
            h.Add("FullNameOnly", IsFullNameOnly);
            h.Add("AllowIdenticalNames", IsIdenticalNamesAllowed);
        }
    }
}
