/*
 * Backs the add/edit student form with one dependency property per field, so the view can bind to
 * each one, and keeps the error flags and IsValid in step with the input. Any property change
 * other than IsVerified or an error flag reruns Validate. Validate checks every field with
 * Helpers.Validator and checks the instance's existing students for duplicate names. One public
 * constructor loads an existing student into the fields and marks the model as editing; the other
 * starts from a blank Student. Add copies the fields into that student and appends it to the
 * instance, while EndEdit packs the field values into an EditCommand run through History.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;

using Exams.Data;

namespace Exams.ViewModels
{
    public class StudentEditionModel : DependencyObject
    {

        #region Dependency properties

        /// <summary>
        /// Supplies the IsFullNameOnly and IsIdenticalNamesAllowed settings, which decide which
        /// name fields are validated and which values EndEdit saves.
        /// </summary>
        public static readonly DependencyProperty ParentModelProperty = DependencyProperty.Register("ParentModel", typeof(StudentEditionViewModel), typeof(StudentEditionModel));
        public StudentEditionViewModel ParentModel
        {
            get { return (StudentEditionViewModel)GetValue(ParentModelProperty); }
            set { SetValue(ParentModelProperty, value); }
        }


        /// <summary>
        /// Holds the native name of the document's alternate language with the bracketed region
        /// part removed, e.g. "français (France)" becomes "français"; it stays null when the
        /// language is not multilingual or the name has no bracket.
        /// </summary>
        public static readonly DependencyProperty Local2Property = DependencyProperty.Register("Local2", typeof(string), typeof(StudentEditionModel));
        public string Local2
        {
            get { return (string)GetValue(Local2Property); }
            set { SetValue(Local2Property, value); }
        }



        /// <summary>
        /// The student being edited, or the blank one being created; sameNameError compares against
        /// it by reference, so a student never counts as a duplicate of itself.
        /// </summary>
        public static readonly DependencyProperty StudentProperty = DependencyProperty.Register("Student", typeof(Student), typeof(StudentEditionModel));
        public Student Student
        {
            get { return (Student)GetValue(StudentProperty); }
            set { SetValue(StudentProperty, value); }
        }


        /// <summary>
        /// Recomputed by updateFullName whenever FirstName or LastName changes; in full-name mode
        /// EndEdit saves it as the first name with an empty last name.
        /// </summary>
        public static readonly DependencyProperty FullNameProperty = DependencyProperty.Register("FullName", typeof(string), typeof(StudentEditionModel));
        public string FullName
        {
            get { return (string)GetValue(FullNameProperty); }
            set { SetValue(FullNameProperty, value); }
        }


        /// <summary>
        /// The second-language counterpart of FullName, rebuilt from FirstName2 and LastName2 and
        /// saved as FirstNameL1 in full-name mode.
        /// </summary>
        public static readonly DependencyProperty FullName2Property = DependencyProperty.Register("FullName2", typeof(string), typeof(StudentEditionModel));
        public string FullName2
        {
            get { return (string)GetValue(FullName2Property); }
            set { SetValue(FullName2Property, value); }
        }


        public static readonly DependencyProperty FirstNameProperty = DependencyProperty.Register("FirstName", typeof(string), typeof(StudentEditionModel));
        public string FirstName
        {
            get { return (string)GetValue(FirstNameProperty); }
            set { SetValue(FirstNameProperty, value); }
        }


        public static readonly DependencyProperty LastNameProperty = DependencyProperty.Register("LastName", typeof(string), typeof(StudentEditionModel));
        public string LastName
        {
            get { return (string)GetValue(LastNameProperty); }
            set { SetValue(LastNameProperty, value); }
        }


        public static readonly DependencyProperty IdProperty = DependencyProperty.Register("Id", typeof(string), typeof(StudentEditionModel));
        public string Id
        {
            get { return (string)GetValue(IdProperty); }
            set { SetValue(IdProperty, value); }
        }


        public static readonly DependencyProperty PhoneProperty = DependencyProperty.Register("Phone", typeof(string), typeof(StudentEditionModel));
        public string Phone
        {
            get { return (string)GetValue(PhoneProperty); }
            set { SetValue(PhoneProperty, value); }
        }


        /// <summary>
        /// Defaults to true, so a new student starts as male; Add and EndEdit map it to Sex.Male or
        /// Sex.Female.
        /// </summary>
        public static readonly DependencyProperty IsMaleProperty = DependencyProperty.Register("IsMale", typeof(bool), typeof(StudentEditionModel), new PropertyMetadata(true));
        public bool IsMale
        {
            get { return (bool)GetValue(IsMaleProperty); }
            set { SetValue(IsMaleProperty, value); }
        }



        /// <summary>
        /// Copied from the current document in the constructor, and gates the loading and
        /// validation of the second-language name fields.
        /// </summary>
        public static readonly DependencyProperty IsBilingualProperty = DependencyProperty.Register("IsBilingual", typeof(bool), typeof(StudentEditionModel), new PropertyMetadata(false));

        public bool IsBilingual
        {
            get { return (bool)GetValue(IsBilingualProperty); }
            set { SetValue(IsBilingualProperty, value); }
        }


        public static readonly DependencyProperty FirstName2Property = DependencyProperty.Register("FirstName2", typeof(string), typeof(StudentEditionModel));

        public string FirstName2
        {
            get { return (string)GetValue(FirstName2Property); }
            set { SetValue(FirstName2Property, value); }
        }


        public static readonly DependencyProperty LastName2Property = DependencyProperty.Register("LastName2", typeof(string), typeof(StudentEditionModel));

        public string LastName2
        {
            get { return (string)GetValue(LastName2Property); }
            set { SetValue(LastName2Property, value); }
        }


        public static readonly DependencyProperty PlaceOfBirthProperty = DependencyProperty.Register("PlaceOfBirth", typeof(string), typeof(StudentEditionModel));

        public string PlaceOfBirth
        {
            get { return (string)GetValue(PlaceOfBirthProperty); }
            set { SetValue(PlaceOfBirthProperty, value); }
        }


        public static readonly DependencyProperty PlaceOfBirth2Property = DependencyProperty.Register("PlaceOfBirth2", typeof(string), typeof(StudentEditionModel));

        public string PlaceOfBirth2
        {
            get { return (string)GetValue(PlaceOfBirth2Property); }
            set { SetValue(PlaceOfBirth2Property, value); }
        }




        #endregion




        #region Construction


        /// <summary>
        /// The instance whose Students collection is searched for duplicate IDs and names and to
        /// which Add appends the new student.
        /// </summary>
        InstanceBase Instance;

        /// <summary>
        /// Shared setup reached only through the public constructors; the order of assignments
        /// matters because every property set below already triggers Validate.
        /// </summary>
        StudentEditionModel(StudentEditionViewModel parentModel, InstanceBase instance, bool a)
        {            
            // Assigned before ParentModel because setting ParentModel fires OnPropertyChanged, and
            // Validate may then read Instance.Students.
            Instance = instance;
            ParentModel = parentModel;
            // Setting this raises a change only when the document is multilingual, because false
            // is already the default value.
            IsBilingual = Document.Current.IsMultilingual;
            if (IsBilingual)
            {
                var ln = new CultureInfo(Document.Current.AltLanguage).NativeName;
                // Everything before the first "(" is kept and trimmed, which drops the region part
                // of a culture's native name.
                var i = ln.IndexOf("(");
                if (i > -1)
                {
                    Local2 = ln.Substring(0, i).Trim();
                }
            }
            
        }

        /// <summary>
        /// Edit mode: the given student's values are loaded into the fields, and IsEditing is
        /// switched on only after loading.
        /// </summary>
        public StudentEditionModel(StudentEditionViewModel parentModel, InstanceBase instance, Student student)
            : this(parentModel, instance, false)
        {
            // Must be assigned before _setValues so that the duplicate-name check run by each
            // field assignment can recognise the student's own entry.
            Student = student;
            _setValues();
            IsEditing = true;
        }

        /// <summary>
        /// Each assignment here reruns Validate, so IsValid and the error flags reflect the loaded
        /// student once the last field is set.
        /// </summary>
        void _setValues()
        {
            FirstName = Student.FirstName;
            LastName = Student.LastName;
            PlaceOfBirth = Student.PlaceOfBirth;
            IsMale = Student.Sex == Sex.Male;
            Id = Student.Id;
            Phone = Student.Phone;
            // The date parts are loaded only when a birthdate exists; otherwise Day, Month and
            // Year stay null, which validateBirthdate treats as no error.
            if (Student.Birthdate.HasValue)
            {
                Day = Student.Birthdate.Value.Day;
                Year = Student.Birthdate.Value.Year;
                Month = Student.Birthdate.Value.Month;
            }
            // The L1 fields hold the second-language values and are read only when the document is
            // bilingual.
            if (IsBilingual)
            {
                FirstName2 = Student.FirstNameL1;
                LastName2 = Student.LastNameL1;
                PlaceOfBirth2 = Student.PlaceOfBirthL1;
            }
        }



        /// <summary>
        /// Create mode: starts from a fresh Student, so every field begins empty and IsEditing
        /// stays false.
        /// </summary>
        public StudentEditionModel(StudentEditionViewModel parentModel, InstanceBase instance)
            : this(parentModel, instance, false)
        {
            Student = new Student(null);
        }





        /// <summary>
        /// Does nothing unless the last Validate run found the form valid; otherwise it writes the
        /// name fields into Student as EndEdit does.
        /// </summary>
        public void Add(History history)
        {
            if (!IsValid)
                return;
            DateTime birthdate;
            if (!Year.HasValue || !Month.HasValue || !Day.HasValue)
            {
                birthdate = default(DateTime);
            }
            else
            {
                birthdate = new DateTime(Year.Value, Month.Value, Day.Value);
            }

            Student.FirstName = ParentModel.IsFullNameOnly ? FullName : FirstName;
            Student.LastName = ParentModel.IsFullNameOnly ? string.Empty : LastName;
            Student.Id = Id;
            Student.Birthdate = Year.HasValue && Month.HasValue && Day.HasValue ? birthdate : (DateTime?)null;
            Student.PlaceOfBirth = PlaceOfBirth;
            Student.Sex = IsMale ? Sex.Male : Sex.Female;
            Student.Phone = Phone;
            // The second-language values are copied only for a multilingual document, matching the
            // fields that Validate checks.
            if (Document.Current.IsMultilingual)
            {
                Student.FirstNameL1 = ParentModel.IsFullNameOnly ? FullName2 : FirstName2;
                Student.LastNameL1 = ParentModel.IsFullNameOnly ? string.Empty : LastName2;
                Student.PlaceOfBirthL1 = PlaceOfBirth2;
            }

            History.Execute(new StudentAdditionCommand(Student));

        }

        /// <summary>
        /// Collects the field values in a dictionary keyed by Student property name and hands it to
        /// an EditCommand, so the change goes through History as one undoable command.
        /// </summary>
        public void EndEdit(History history)
        {
            var data = new System.Collections.Generic.Dictionary<string, object>();
            data.Add("Id", Id);

            // In full-name mode the whole name goes into the first name and the last names are
            // saved empty; otherwise the split fields are used as typed.
            var firstName = ParentModel.IsFullNameOnly ? FullName : FirstName;
            var lastName = ParentModel.IsFullNameOnly ? string.Empty : LastName;
            var firstName2 = ParentModel.IsFullNameOnly ? FullName2 : FirstName2;
            var lastName2 = ParentModel.IsFullNameOnly ? string.Empty : LastName2;

            data.Add("FirstName", firstName);
            data.Add("LastName", lastName);
            data.Add("Sex", IsMale ? Sex.Male : Sex.Female);
            data.Add("PlaceOfBirth", PlaceOfBirth);
            data.Add("Phone", Phone);
            // The Birthdate key is added only when day, month and year are all set; an incomplete
            // date leaves the key out of the dictionary.
            if(Year.HasValue && Month.HasValue && Day.HasValue)
                data.Add("Birthdate", new DateTime(Year.Value, Month.Value, Day.Value));
            if (Document.Current.IsMultilingual)
            {                
                data.Add("FirstNameL1", firstName2);
                data.Add("LastNameL1", lastName2);
                data.Add("PlaceOfBirthL1", PlaceOfBirth2);
            }
            History.Execute(new EditCommand<Student>(Student, data));
        }

        /// <summary>
        /// Every property change passes through here; the name parts rebuild their full names
        /// first, so Validate then sees up-to-date FullName values.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == FirstNameProperty ||
                e.Property == LastNameProperty)
            {
                updateFullName();
            }
            if (e.Property == FirstName2Property ||
                e.Property == LastName2Property)
            {
                updateFullName2();
            }
            // Excluding IsVerified and the error flags keeps Validate's own writes from calling it
            // again; its other writes, such as IsValid or FullName, re-enter only when the value
            // really changes, because a dependency property raises a change only for a new value.
            if (e.Property != IsVerifiedProperty && !e.Property.Name.ToLower().Contains("error"))
            {
                Validate();
            }

        }

        void updateFullName()
        {
            FullName = Person.GetFullName(FirstName, LastName);
        }

        void updateFullName2()
        {
            FullName2 = Person.GetFullName(FirstName2, LastName2);
        }

        #endregion

        #region Validation
        /// <summary>
        /// Refreshes every field's error flag and then derives IsValid from them, so a caller
        /// reading IsValid gets the result of the most recent property change.
        /// </summary>
        void Validate()
        {
            validateNames();
            IsPlaceOfBirthError = !Helpers.Validator.validatePlaceOfBirth(PlaceOfBirth);
            IsPlaceOfBirth2Error = !Helpers.Validator.validatePlaceOfBirth(PlaceOfBirth2);
            validateId();
            validatePhone();
            validateBirthdate();

            // True if any of these listed flags is set; a single error among them makes the whole
            // form invalid.
            var anyError = new[] { IsBirthdateError,IsPlaceOfBirthError,IsFirstNameError,IsLastNameError,IsFirstName2Error,IsLastName2Error,
                IsPlaceOfBirth2Error,IsIdError,IsPhoneError, IsFullNameError, IsFullName2Error}.Any(x => x);

            // Valid requires the name rules in nameOk, no listed error flag set, and a first name
            // (the full name in full-name mode) that is not blank.
            IsValid =  nameOk() && 
                !anyError &&
                !string.IsNullOrWhiteSpace(ParentModel.IsFullNameOnly ? FullName : FirstName);

            // Marks that validation has run at least once; being excluded from the trigger check,
            // this write never reruns Validate.
            IsVerified = true;

        }

        /// <summary>
        /// When identical names are allowed, or in full-name mode, only the combined full names are checked; otherwise
        /// first and last names must each pass, and the bilingual variants are folded in with
        /// &amp;= when the document is bilingual.
        /// </summary>
        bool nameOk()
        {
            var nameOk = false;
            if (ParentModel.IsIdenticalNamesAllowed || ParentModel.IsFullNameOnly)
            {
                nameOk = Helpers.Validator.ValidateName(FullName, false);
                if (IsBilingual)
                    nameOk &= Helpers.Validator.ValidateName(FullName2, false);
            }
            else
            {
                nameOk = Helpers.Validator.ValidateName(FirstName, false) && Helpers.Validator.ValidateName(LastName, false);
                if (IsBilingual)
                    nameOk &= Helpers.Validator.ValidateName(FirstName2, false) && Helpers.Validator.ValidateName(LastName2, false);
            }

            return nameOk;
        }

        void validatePhone()
        {
            // An empty or whitespace phone number is allowed; only a non-empty value has to pass
            // ValidatePhone.
            IsPhoneError = !string.IsNullOrWhiteSpace(Phone) && !Helpers.Validator.ValidatePhone(Phone);
        }

        void validateId()
        {
            // A missing ID is not an error.
            if (string.IsNullOrEmpty(Id))
            {
                IsIdError = false; return;
            }

            var student = Instance.Students.FirstOrDefault(x => x.Id == Id);
            if (student != null)
            {
                if (student != Student)
                {
                    IsIdError = true; return;
                }
            }

            IsIdError = false;
             
        }

        /// <summary>
        /// An incomplete date counts as no birthdate and is not an error; a complete one must fall
        /// between 1900 and the current year on the local clock and name a real day.
        /// </summary>
        void validateBirthdate()
        {
            if (!Year.HasValue || !Month.HasValue || !Day.HasValue)
            {
                IsBirthdateError = false; return;
            }

            var currentYear = DateTime.Now.Year;

            if (Year < 1900 || Year > currentYear || Month < 1 || Month > 12)
            {
                IsBirthdateError = true; return;
            }

            // DaysInMonth accounts for leap years: for month 2 of a non-leap year it returns 28,
            // so a Day of 29 is flagged.
            if (Day < 1 || Day > DateTime.DaysInMonth(Year.Value, Month.Value))
            {
                IsBirthdateError = true; return;
            }

            IsBirthdateError = false;
        }

        /// <summary>
        /// In split mode each of the four name parts is checked, and the first name also fails on a
        /// duplicate when identical names are disallowed; in full-name mode only the full-name
        /// check runs, and the split-name flags keep whatever values they last had.
        /// </summary>
        void validateNames()
        {
            if (!ParentModel.IsFullNameOnly)
            {
                IsFirstNameError = !Helpers.Validator.ValidateFirstName(FirstName) || (!ParentModel.IsIdenticalNamesAllowed && sameNameError());
                IsLastNameError = !Helpers.Validator.ValidateLastName(LastName);
                IsFirstName2Error = !Helpers.Validator.ValidateFirstName(FirstName2);
                IsLastName2Error = !Helpers.Validator.ValidateLastName(LastName2);
            }
            else
            {
                IsFullNameError = !Helpers.Validator.validateFullName(FullName) || (!ParentModel.IsIdenticalNamesAllowed && sameNameError());
            }
        }

        /// <summary>
        /// Builds the full name from FirstName and LastName (the typed one in full-name mode) and looks for an existing student with
        /// that FullName, ignoring case; e.g. typing "Ann Lee" while a different student is stored
        /// as "ann lee" returns true.
        /// </summary>
        bool sameNameError()
        {
            string fn = ParentModel.IsFullNameOnly ? FullName : Person.GetFullName(FirstName, LastName);
            var matches = Instance.Students.FirstOrDefault(x => string.Compare(fn, x.FullName, true) == 0);
            // A match that is the student being edited is not a duplicate, which is why Student
            // must be set before the fields are loaded.
            return matches != null && Student != matches;
        }

        public static readonly DependencyProperty IsIdErrorProperty = DependencyProperty.Register("IsIdError", typeof(bool), typeof(StudentEditionModel), new PropertyMetadata(false));

        public bool IsIdError
        {
            get { return (bool)GetValue(IsIdErrorProperty); }
            set { SetValue(IsIdErrorProperty, value); }
        }


        public static readonly DependencyProperty IsPhoneErrorProperty = DependencyProperty.Register("IsPhoneError", typeof(bool), typeof(StudentEditionModel), new PropertyMetadata(false));

        public bool IsPhoneError
        {
            get { return (bool)GetValue(IsPhoneErrorProperty); }
            set { SetValue(IsPhoneErrorProperty, value); }
        }


        /// <summary>
        /// The birthdate is kept as three nullable parts so that the form can hold a partly entered
        /// date; null means the part is blank.
        /// </summary>
        public static readonly DependencyProperty MonthProperty = DependencyProperty.Register("Month", typeof(int?), typeof(StudentEditionModel));

        public int? Month
        {
            get { return (int?)GetValue(MonthProperty); }
            set { SetValue(MonthProperty, value); }
        }


        public static readonly DependencyProperty YearProperty = DependencyProperty.Register("Year", typeof(int?), typeof(StudentEditionModel));

        public int? Year
        {
            get { return (int?)GetValue(YearProperty); }
            set { SetValue(YearProperty, value); }
        }


        public static readonly DependencyProperty DayProperty = DependencyProperty.Register("Day", typeof(int?), typeof(StudentEditionModel));

        public int? Day
        {
            get { return (int?)GetValue(DayProperty); }
            set { SetValue(DayProperty, value); }
        }

        public static readonly DependencyProperty IsFullNameErrorProperty = DependencyProperty.Register("IsFullNameError", typeof(bool), typeof(StudentEditionModel), new PropertyMetadata(false));

        public bool IsFullNameError
        {
            get { return (bool)GetValue(IsFullNameErrorProperty); }
            set { SetValue(IsFullNameErrorProperty, value); }
        }


        public static readonly DependencyProperty IsFullName2ErrorProperty = DependencyProperty.Register("IsFullName2Error", typeof(bool), typeof(StudentEditionModel), new PropertyMetadata(false));

        public bool IsFullName2Error
        {
            get { return (bool)GetValue(IsFullName2ErrorProperty); }
            set { SetValue(IsFullName2ErrorProperty, value); }
        }


        public static readonly DependencyProperty IsFirstNameErrorProperty = DependencyProperty.Register("IsFirstNameError", typeof(bool), typeof(StudentEditionModel), new PropertyMetadata(false));

        public bool IsFirstNameError
        {
            get { return (bool)GetValue(IsFirstNameErrorProperty); }
            set { SetValue(IsFirstNameErrorProperty, value); }
        }


        public static readonly DependencyProperty IsLastNameErrorProperty = DependencyProperty.Register("IsLastNameError", typeof(bool), typeof(StudentEditionModel), new PropertyMetadata(false));

        public bool IsLastNameError
        {
            get { return (bool)GetValue(IsLastNameErrorProperty); }
            set { SetValue(IsLastNameErrorProperty, value); }
        }


        public static readonly DependencyProperty IsFirstName2ErrorProperty = DependencyProperty.Register("IsFirstName2Error", typeof(bool), typeof(StudentEditionModel), new PropertyMetadata(false));

        public bool IsFirstName2Error
        {
            get { return (bool)GetValue(IsFirstName2ErrorProperty); }
            set { SetValue(IsFirstName2ErrorProperty, value); }
        }


        public static readonly DependencyProperty IsLastName2ErrorProperty = DependencyProperty.Register("IsLastName2Error", typeof(bool), typeof(StudentEditionModel), new PropertyMetadata(false));

        public bool IsLastName2Error
        {
            get { return (bool)GetValue(IsLastName2ErrorProperty); }
            set { SetValue(IsLastName2ErrorProperty, value); }
        }


        public static readonly DependencyProperty IsPlaceOfBirthErrorProperty = DependencyProperty.Register("IsPlaceOfBirthError", typeof(bool), typeof(StudentEditionModel), new PropertyMetadata(false));

        public bool IsPlaceOfBirthError
        {
            get { return (bool)GetValue(IsPlaceOfBirthErrorProperty); }
            set { SetValue(IsPlaceOfBirthErrorProperty, value); }
        }


        public static readonly DependencyProperty IsPlaceOfBirth2ErrorProperty = DependencyProperty.Register("IsPlaceOfBirth2Error", typeof(bool), typeof(StudentEditionModel), new PropertyMetadata(false));

        public bool IsPlaceOfBirth2Error
        {
            get { return (bool)GetValue(IsPlaceOfBirth2ErrorProperty); }
            set { SetValue(IsPlaceOfBirth2ErrorProperty, value); }
        }


        public static readonly DependencyProperty IsBirthdateErrorProperty = DependencyProperty.Register("IsBirthdateError", typeof(bool), typeof(StudentEditionModel), new PropertyMetadata(false));

        public bool IsBirthdateError
        {
            get { return (bool)GetValue(IsBirthdateErrorProperty); }
            set { SetValue(IsBirthdateErrorProperty, value); }
        }

        public static readonly DependencyProperty IsErrorProperty = DependencyProperty.Register("IsError", typeof(bool), typeof(StudentEditionModel), new PropertyMetadata(true));

        public bool IsError
        {
            get { return (bool)GetValue(IsErrorProperty); }
            set { SetValue(IsErrorProperty, value); }
        }



        /// <summary>
        /// Starts false and is written only by Validate; Add refuses to run while it is false.
        /// </summary>
        public static readonly DependencyProperty IsValidProperty = DependencyProperty.Register("IsValid", typeof(bool), typeof(StudentEditionModel), new PropertyMetadata(false));

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }


        public static readonly DependencyProperty IsVerifiedProperty = DependencyProperty.Register("IsVerified", typeof(bool), typeof(StudentEditionModel), new PropertyMetadata(false));

        public bool IsVerified
        {
            get { return (bool)GetValue(IsVerifiedProperty); }
            set { SetValue(IsVerifiedProperty, value); }
        }

        #endregion


        /// <summary>
        /// Set only by the edit constructor, after the student's values are loaded.
        /// </summary>
        public static readonly DependencyProperty IsEditingProperty = DependencyProperty.Register("IsEditing", typeof(bool), typeof(StudentEditionModel), new PropertyMetadata(false));

        public bool IsEditing
        {
            get { return (bool)GetValue(IsEditingProperty); }
            set { SetValue(IsEditingProperty, value); }
        }

    }


}
