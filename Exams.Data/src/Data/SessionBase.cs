/*
 * A period of a class (a term) with its own exams. Its students start as the class's students and
 * follow the class's additions and removals; Include and Exclude change them for this session
 * only. Modules and module families are set by the derived class (SessionA shares the class's).
 * Each students or exams change is raised with action ModificationAction.Added or Removed and the item as
 * parameter. A locked or sealed session, or one of a locked or sealed class, is not modifiable, and its
 * exams follow that.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Exams.Data
{
    public abstract class SessionBase : Castable, IIdentifiable, IProtectable, INotifyPropertyChanged
    {
        #region Fields

        public const string GROUP_NAME = "Session";
        /// <summary>
        /// Passed as the round count to ComputeHash and reported in the Protection returned by
        /// GetProtection.
        /// </summary>
        private readonly int _rounds = 13;
        private string _name;
        private string _nameL1;
        private DateTime? _startDate;
        private DateTime? _endDate;
        private bool _isSealed;
        private bool _isLocked;
        private bool _isProtected;
        /// <summary>
        /// Starts true, so the constructor's first _setModifiable call only raises a change when
        /// the session begins non-modifiable.
        /// </summary>
        private bool _isModifiable = true;
        /// <summary>
        /// Hash and Salt hold values only while the session is protected; Unlock sets both back to
        /// null.
        /// </summary>
        private string Hash;
        private string Salt;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// The class must not be null: its Math, its events and its IsModifiable are read here.
        /// PropertyChanged has no subscribers yet when Name is set, so that assignment notifies
        /// nobody.
        /// </summary>
        protected SessionBase(string uid, string type, InstanceBase instance, string name)
        {
            Uid = uid;
            Type = type;
            Instance = instance;
            Name = name;
            // Rounding mode and precision are copied once from the class's current Math; nothing
            // here follows later changes to it.
            Math = new Math { RoundingMode = instance.Math.RoundingMode, Precision = instance.Math.Precision };
            Students.CollectionChanged += Students_CollectionChanged;
            Exams.CollectionChanged += Exams_CollectionChanged;
            Instance.StudentsCollectionModified += Instance_StudentsCollectionModified;
            // Only IsModifiable changes on the class are acted on; every other class property name
            // is ignored.
            Instance.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(InstanceBase.IsModifiable)) _setModifiable(); };
            // Sets the starting state, so a session made under a locked or sealed class begins
            // non-modifiable.
            _setModifiable();
        }

        protected SessionBase(string type, InstanceBase instance, string name)
            : this(Guid.NewGuid().ToString("D"), type, instance, name)
        {
        }

        #endregion Constructors

        #region Properties

        public string Uid { get; }
        public string GroupName => GROUP_NAME;
        public string Type { get; }
        public string ExamType => Instance.ExamType;
        public string ModuleType => Instance.ModuleType;
        public InstanceBase Instance { get; }

        /// <summary>
        /// Each setter ignores an equal value; otherwise it raises PropertyChanged with the
        /// property's name and Modified with the new value.
        /// </summary>
        public string Name { get => _name; set { if (value != _name) { _name = value; OnPropertyChanged(value); } } }
        public string NameL1 { get => _nameL1; set { if (value != _nameL1) { _nameL1 = value; OnPropertyChanged(value); } } }
        public DateTime? StartDate { get => _startDate; set { if (value != _startDate) { _startDate = value; OnPropertyChanged(value); } } }
        public DateTime? EndDate { get => _endDate; set { if (value != _endDate) { _endDate = value; OnPropertyChanged(value); } } }

        /// <summary>
        /// The session ceiling of the class, or the class ceiling when it has none (NaN).
        /// </summary>
        public double Ceiling => double.IsNaN(Instance.SessionCeiling) ? Instance.Ceiling : Instance.SessionCeiling;

        /// <summary>
        /// The session's own rounding rules, starting from the class's.
        /// </summary>
        public Math Math { get; }

        public ObservableCollection<Student> Students { get; } = new ObservableCollection<Student>();
        public ObservableCollection<ModuleBase> Modules { get; protected set; }
        public ObservableCollection<ModuleFamily> ModuleFamilies { get; protected set; }

        /// <summary>
        /// A new exam does not add itself: its creator adds it here.
        /// </summary>
        public ObservableCollection<ExamBase> Exams { get; } = new ObservableCollection<ExamBase>();

        /// <summary>
        /// Modifiability is recomputed before IsSealed is announced, so listeners of IsSealed
        /// already see the new IsModifiable.
        /// </summary>
        public bool IsSealed { get => _isSealed; set { if (value != _isSealed) { _isSealed = value; _setModifiable(); OnPropertyChanged(value); } } }
        /// <summary>
        /// Private, so only Lock and Unlock change it.
        /// </summary>
        public bool IsLocked { get => _isLocked; private set { if (value != _isLocked) { _isLocked = value; _setModifiable(); OnPropertyChanged(value); } } }
        public bool IsProtected { get => _isProtected; private set { if (value != _isProtected) { _isProtected = value; OnPropertyChanged(value); } } }

        public bool IsModifiable
        {
            get => _isModifiable;
            private set
            {
                if (value != _isModifiable)
                {
                    _isModifiable = value;
                    // Only exams already in Exams are updated here; an exam added later takes the
                    // value when Exams_CollectionChanged handles it.
                    foreach (var exam in Exams)
                        exam.IsModifiable = value;
                    OnPropertyChanged(value);
                }
            }
        }

        #endregion Properties

        #region Events

        public event ModificationEventHandler StudentsCollectionModified;
        public event ModificationEventHandler ModulesCollectionModified;
        public event ModificationEventHandler ExamsCollectionModified;
        /// <summary>
        /// Passes on each exam's own event arguments unchanged, with the session as sender.
        /// </summary>
        public event ModificationEventHandler ExamEntryModified;
        /// <summary>
        /// Raised with action 0 for every property change of the session, including IsModifiable,
        /// IsLocked and IsProtected.
        /// </summary>
        public event ModificationEventHandler Modified;
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Events

        #region Students

        public bool Includes(Student student) => Students.Contains(student);

        public void Include(Student student)
        {
            // Skips a student already present, so no duplicate entry and no second Added event.
            if (!Students.Contains(student))
                Students.Add(student);
        }

        /// <summary>
        /// Removes the student from this session and returns the index it had, or -1.
        /// </summary>
        public int Exclude(Student student)
        {
            // The result is the position before removal: excluding the third student returns 2. A
            // student who is absent gives -1 and raises nothing.
            int index = Students.IndexOf(student);
            if (index != -1)
                Students.RemoveAt(index);
            return index;
        }

        private void Instance_StudentsCollectionModified(object sender, ModificationEventArgs e)
        {
            // Only Added and Removed actions are handled; any other action code is ignored.
            switch (e.Action)
            {
                case ModificationAction.Added: Include(e.Parameter as Student); break;
                case ModificationAction.Removed: Exclude(e.Parameter as Student); break;
            }
        }

        private void Students_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are passed on, and only with their first item; Move, Replace and
            // Reset raise nothing.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add: StudentsCollectionModified?.Invoke(this, new ModificationEventArgs(ModificationAction.Added, Students, this, e.NewItems[0])); break;
                case NotifyCollectionChangedAction.Remove: StudentsCollectionModified?.Invoke(this, new ModificationEventArgs(ModificationAction.Removed, Students, this, e.OldItems[0])); break;
            }
        }

        #endregion Students

        #region Exams and modules

        private void Exams_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    var exam = e.NewItems[0] as ExamBase;
                    // The exam takes the session's modifiability before the Added event, so
                    // listeners already find it matching the session.
                    exam.IsModifiable = IsModifiable;
                    exam.EntryModified += Exam_EntryModified;
                    ExamsCollectionModified?.Invoke(this, new ModificationEventArgs(ModificationAction.Added, Exams, this, exam));
                    break;
                case NotifyCollectionChangedAction.Remove:
                    (e.OldItems[0] as ExamBase).EntryModified -= Exam_EntryModified;
                    ExamsCollectionModified?.Invoke(this, new ModificationEventArgs(ModificationAction.Removed, Exams, this, e.OldItems[0]));
                    break;
            }
        }

        private void Exam_EntryModified(object sender, ModificationEventArgs e)
        {
            ExamEntryModified?.Invoke(this, e);
        }

        /// <summary>
        /// Lets a derived class announce module changes with this session's Modules as the
        /// collection, for example with ModificationAction.Added and the module.
        /// </summary>
        protected void RaiseModulesCollectionModified(int action, object parameter)
        {
            ModulesCollectionModified?.Invoke(this, new ModificationEventArgs(action, Modules, this, parameter));
        }

        #endregion Exams and modules

        #region Security Features

        /// <summary>
        /// Locks the session; a password also protects it, and only that password unlocks it.
        /// Returns false when it is already locked.
        /// </summary>
        public bool Lock(string password)
        {
            // Locking an already locked session changes nothing: the earlier password, if any,
            // still applies.
            if (IsLocked)
                return false;
            // A null or empty password locks without protection, and then Unlock accepts any
            // password.
            if (!string.IsNullOrEmpty(password))
            {
                // A new salt is drawn on every protected lock, so the same password gives a
                // different stored hash each time.
                Salt = Protection.NewSalt();
                Hash = Protection.ComputeHash(password, Salt, _rounds);
                IsProtected = true;
            }
            // IsLocked is set last, so IsProtected is announced before modifiability changes.
            IsLocked = true;
            return true;
        }

        /// <summary>
        /// Returns false only for a protected session and a wrong password.
        /// </summary>
        public bool Unlock(string password)
        {
            // On an unlocked or unprotected session the password is not checked and the call
            // returns true.
            if (IsLocked && IsProtected)
            {
                // A wrong password leaves the session locked and protected, with its hash and salt
                // unchanged.
                if (Protection.ComputeHash(password, Salt, _rounds) != Hash)
                    return false;
                // Protection is cleared on success, so the next Lock may set a new password or
                // none.
                Hash = null;
                Salt = null;
                IsProtected = false;
            }
            // Through _setModifiable, the session becomes modifiable again only if it is not
            // sealed and its class is modifiable.
            IsLocked = false;
            return true;
        }

        Protection? IProtectable.GetProtection()
        {
            if (!IsProtected)
                return null;
            // Built from the stored hash and salt, the algorithm name and _rounds; an unprotected
            // session gives null.
            return new Protection(Hash, Salt, "SHA-256", _rounds);
        }

        #endregion Security Features

        private void _setModifiable()
        {
            // All three conditions must allow changes: an unlocked, unsealed session of a
            // non-modifiable class still gives false.
            IsModifiable = !IsLocked && !IsSealed && Instance.IsModifiable;
        }

        /// <summary>
        /// CallerMemberName supplies the property's name for PropertyChanged; Modified always
        /// carries action 0 with the session and the new value.
        /// </summary>
        private void OnPropertyChanged(object value, [CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            Modified?.Invoke(this, new ModificationEventArgs(0, this, value));
        }
    }
}
