/*
 * Person records hold names in two languages (the L1 variants), sex, birth date and place. Every
 * setter raises PropertyChanged, and a chosen few also raise a Modified event tagged with
 * Where.Person. Changing any first or last name recomputes both full names through the static
 * GetFullName, whose word order comes from the static FullNameFormat shared by every instance. All
 * notifications pass through OnPropertyChanged, which hands the property name on to
 * _raiseModification to decide whether Modified is also raised. SetId lets derived types build a
 * prefixed random Uid.
 */
namespace Exams
{
    using Exams.Data;
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// An abstract class for sutdents and preceptors 
    /// </summary>
    [Serializable]
    public abstract class Person : IIdentifiable, INotifyPropertyChanged
    {
        private string _firstName;              
        private string _firstNameL1;            
        private string _lastName;               
        private string _lastNameL1;              
        private string _fullName;              
        private string _fullNameL1;
        private DateTime? _birthdate;
        /// <summary>
        ///  Student's select sex
        /// </summary>
		private Sex _sex = Sex.Male;
        private string _placeOfBirth = string.Empty;
        private string _placeOfBirthL1 = string.Empty;
        public Person(string fullName)
        {
            // The whole text goes into FirstName. The LastName assignment still raises events
            // because the field starts as null, not empty. With the default format, "Ana" gives
            // FullName "Ana" because Trim drops the separator, and FullNameL1 becomes empty.
            FirstName = fullName; 
            LastName  = string.Empty;
        }

        /// <summary>
        /// Constructs a person based on the specified first name and last name
        /// </summary>
        /// <param name="firstName">The first name of the person</param>
        /// <param name="lastName">The last name of the person</param>
        public Person(string firstName, string lastName)
        {
            FirstName = firstName;
            LastName = lastName;
        }

        public Person(string firstName, string lastName, Sex sex, DateTime? birthdate)
        {
            FirstName = firstName;
            LastName = lastName;
            // A null birthdate raises nothing here, since the field already starts as null.
            Sex = sex;
            Birthdate = birthdate;
        }

        /// <summary>
        /// create a unique  uid
        /// </summary>
        /// <param name="prefix"></param>
        /// <param name="length"></param>
        protected void SetId(string prefix, int length = 11)
        {
            // Builds the 62 letters and digits, shuffles them by sorting on a fresh Guid per
            // element, and keeps the first length of them. No character repeats within one id, a
            // length over 62 still yields only 62 characters, and a length of 0 leaves Uid as the
            // bare prefix; SetId("S") gives "S" followed by 11 distinct alphanumerics.
            var s = new StringBuilder();
            var charsUpper = Enumerable.Range('A', 26).Select(e => ((char)e).ToString());
            var charsLower = Enumerable.Range('a', 26).Select(x => ((char)x).ToString());
            var digits = Enumerable.Range(0, 10).Select(x => x.ToString());
            var all = charsUpper.Concat(charsLower).Concat(digits);
            all.OrderBy(x=> Guid.NewGuid()).Take(length).ToList().ForEach(x => s.Append(x));
            Uid = prefix + s.ToString();
        }
        /// <summary>
        /// Gets the unique ID
        /// </summary>
		public virtual string Uid { get; protected set; }

        /// <summary>
        /// Gets the group name of the person. This value is to be overrided by the inherited classes.
        /// </summary>
		public abstract string GroupName { get; }

        /// <summary>
        /// Gets the name of the person
        /// </summary>
		public string Name { get; protected set; }



        /// <summary>
        /// Occurs when a property value changes. Implement the <see cref="INotifyPropertyChanged"/> interface.
        /// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event
        /// </summary>
        /// <param name="name">Name of the changed property</param>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string name = null)
        {
            // CallerMemberName fills name with the calling property's name, which
            // _raiseModification matches as text, so a derived override that skips the base call
            // also stops Modified events.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            _raiseModification(name);
        }

        /// <summary>
        /// Gets or sets the format used to calculate the full name of person based on its first name and last name
        /// </summary>
        public static FullNameFormat FullNameFormat { get; set; } = FullNameFormat.LastNameFirstName;

        public static string GetFullName(string firstName, string lastName)
        {
            // Joins with one space and trims, so a missing or empty part leaves no stray space:
            // "Ana" and "Ruiz" give "Ruiz Ana" under the default LastNameFirstName and "Ana Ruiz"
            // under FirstNameLastName. Changing FullNameFormat does not update stored full names
            // until a name property is set again.
            if (FullNameFormat == FullNameFormat.FirstNameLastName)
                return (firstName + ' ' + lastName).Trim();
            else
                return (lastName + ' ' + firstName).Trim();
        }

        private void _resetFullName()
        {
            // Both languages are recomputed together, so setting any of the four name properties
            // refreshes FullName and FullNameL1 alike.
            FullName = GetFullName(FirstName, LastName);
            FullNameL1 = GetFullName(FirstNameL1, LastNameL1);           
        }

        /// <summary>
        /// Gets or sets the first name of this person
        /// </summary>
        public string FirstName
        {
            get { return _firstName; }
            set
            {
                if (value != _firstName)
                {
                    _firstName = value;
                    // The FirstName notification fires before _resetFullName, so a listener at
                    // that moment still reads the old FullName.
                    OnPropertyChanged();
                    _resetFullName();
                }
            }
        }

        public string FirstNameL1
        {
            get { return _firstNameL1; }
            set
            {
                if (value != _firstNameL1)
                {
                    _firstNameL1 = value;
                    OnPropertyChanged();
                    _resetFullName();
                }

            }
        }
        /// <summary>
        /// Gets or sets the last name of this person
        /// </summary>
		public string LastName
        {
            get { return _lastName; }
            set
            {
                if (value != _lastName)
                {
                    _lastName = value;
                    OnPropertyChanged();
                    _resetFullName();
                }
            }
        }

        public string LastNameL1
        {
            get { return _lastNameL1; }
            set
            {
                if (value != _lastNameL1)
                {
                    _lastNameL1 = value;
                    OnPropertyChanged();
                    _resetFullName();
                }
            }
        }

        /// <summary>
        /// Gets the fullname of the person
        /// </summary>
        public string FullName
        {
            get { return _fullName; }
            private set
            {
                // There is no equality check here, so every name change raises PropertyChanged and
                // Modified for FullName even when the computed text is unchanged.
                _fullName = value;
                OnPropertyChanged();
            }
        }

        public string FullNameL1
        {
            get { return _fullNameL1; }
            private set
            {
                _fullNameL1 = value;
                OnPropertyChanged();
            }
        }



        /// <summary>
        ///  Student's select sex
        /// </summary>
        public Sex Sex
        {
            get { return _sex; }
            set
            {
                if (_sex != value)
                {
                    _sex = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the date of birth for this person. Returns <c>null</c> if the person does not have an record of birth.
        /// </summary>
        public DateTime? Birthdate
        {
            get
            {
                return _birthdate;
            }
            set
            {
                if (value != _birthdate)
                {
                    _birthdate = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the place of birth for this person.
        /// </summary>
        public string PlaceOfBirth
        {
            get { return _placeOfBirth; }
            set
            {
                if (_placeOfBirth != value)
                {
                    _placeOfBirth = value ;
                    OnPropertyChanged();
                }
            }
        }

        public string PlaceOfBirthL1
        {
            get { return _placeOfBirthL1; }
            set
            {
                if (value != _placeOfBirthL1)
                {
                    _placeOfBirthL1 = value;
                    OnPropertyChanged();
                }
            }
        }

        private string _id, _phone, _email;
        /// <summary>
        /// Gets or sets the identifier the user enters for this person; Uid is the generated one.
        /// </summary>
        public string Id { get => _id; set { if (value != _id) { _id = value; OnPropertyChanged(); } } }
        public string Phone { get => _phone; set { if (value != _phone) { _phone = value; OnPropertyChanged(); } } }
        public string Email { get => _email; set { if (value != _email) { _email = value; OnPropertyChanged(); } } }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event ModificationEventHandler Modified;

        private void _raiseModification(string property)
        {
            // Only FullName, Sex, Birthdate and PlaceOfBirth raise Modified, each with the new
            // value. First and last name changes reach Modified through FullName, and the L1
            // properties never do.
            switch (property )
            {
                case "FullName":
                    RaiseModifiedEvent((int)Where.Person, FullName);
                    break;
                case "Sex":
                    RaiseModifiedEvent((int)Where.Person, Sex);
                    break;
                case "Birthdate":
                    RaiseModifiedEvent((int)Where.Person, Birthdate);
                    break;
                case "PlaceOfBirth":
                    RaiseModifiedEvent((int)Where.Person, PlaceOfBirth);
                    break;
            }
        }

        public virtual void RaiseModifiedEvent(int action, object value)
        {
            // Public and virtual so other code or derived types can raise Modified with their own
            // action code; with no subscribers nothing happens.
            Modified?.Invoke(this, new ModificationEventArgs(action , this, value));
        }

        /// <summary>
        /// Static, so one subscription hears image changes for every Person; it is raised only when
        /// other code calls RaiseImageChanged.
        /// </summary>
        public static event Action<Person> ImageChanged;

        public static void RaiseImageChanged(Person person)
        {
            ImageChanged?.Invoke(person);
        }
    }
}
