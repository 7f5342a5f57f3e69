using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Text;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace Exams.Data
{
    public abstract class InstanceBase : Castable, IIdentifiable, IProtectable, INotifyPropertyChanged
    {
        #region Fields

        public const string GROUP_NAME = "Instance";
        private bool _isModifiable = true;
        private bool _isProtected;
        private bool _isLocked;
        private string _sessionType;
        private string _name = string.Empty;
        private string _nameL1 = string.Empty;
        private double _sessionCeiling = double.NaN;
        private double _tolerance;
        private bool _isSealed;
        private double _ceiling;
        private string Hash;
        private readonly int _rounds = 13;
        private int _startYear;
        private int _startYearL1;
        private int _endYear;
        private int _endYearL1;
        private School _school;
        private string Salt;

        #endregion Fields

        #region Public Properties

        public string GroupName => GROUP_NAME;

        public string Type { get; }

        public bool IsModifiable
        {
            get { return _isModifiable; }
            private set
            {
                if (value != _isModifiable)
                {
                    _isModifiable = value;
                    OnPropertyChanged(0, value);
                }
            }
        }

        public Math Math { get; } = new Math();

        public Class Class { get; } = new Class(null, string.Empty);

        public bool IsProtected
        {
            get => _isProtected;
            private set { if (value != _isProtected) { _isProtected = value; OnPropertyChanged(20, value); } }
        }

        public string SessionType { get => _sessionType; set { if (value != _sessionType) { _sessionType = value; OnPropertyChanged(0, value); } } }

        public string ExamType
        { get; set; }

        public string ModuleType
        { get; set; }

        public double SessionCeiling { get => _sessionCeiling; set { if (value != _sessionCeiling) { _sessionCeiling = value; OnPropertyChanged(0, value); } } }
        public double Tolerance { get => _tolerance; set { if (value != _tolerance) { _tolerance = value; OnPropertyChanged(256, value); } } }
        public bool IsLocked
        {
            get => _isLocked;
            private set
            {
                if (value != _isLocked)
                {
                    _isLocked = value;
                    _setModifiable();
                    OnPropertyChanged(515, value);
                }
            }
        }
        public bool IsSealed
        {
            get => _isSealed;
            set
            {
                if (value != _isSealed)
                {
                    _isSealed = value;
                    _setModifiable();
                    OnPropertyChanged(22, value);
                }
            }
        }

        public string Name { get => _name; set { if (value != _name) { _name = value; OnPropertyChanged(512, value); } } }
        public string NameL1 { get => _nameL1; set { if (value != _nameL1) { _nameL1 = value; OnPropertyChanged(512, _nameL1); } } }
        public double Ceiling { get => _ceiling; set { if (value != _ceiling) { _ceiling = value; OnPropertyChanged(514, value); } } }
        public int StartYear { get => _startYear; set { if (value != _startYear) { _startYear = value; OnPropertyChanged(1, _startYear); } } }
        public int StartYearL1 { get => _startYearL1; set { if (value != _startYearL1) { _startYearL1 = value; OnPropertyChanged(1, StartYearL1); } } }
        public int EndYear { get => _endYear; set { if (value != _endYear) { _endYear = value; OnPropertyChanged(0, _endYear); } } }
        public int EndYearL1 { get => _endYearL1; set { if (value != _endYearL1) { _endYearL1 = value; OnPropertyChanged(0, _endYearL1); } } }

        public School School { get => _school; set { _school = value; } }

        public Teacher Teacher { get; set; }

        public string Uid { get; set; }

        public ObservableCollection<SessionBase> Sessions
        {
            get;
            private set;
        }

        public ObservableCollection<Student> Students
        {
            get;
            private set;
        }

        #endregion


        #region Event Handling

        public event ModificationEventHandler SessionExamEntryModified;
        public event ModificationEventHandler Modified;
        public event UpsetEventHandler Upset;
        public event ModificationEventHandler StudentsCollectionModified;
        public event ModificationEventHandler StudentModified;
        public event ModificationEventHandler SessionsCollectionModified;
        public event ModificationEventHandler SessionExamsCollectionModified;
        public event ModificationEventHandler SessionModified;
        public event ModificationEventHandler SessionUpset;
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        
        #region Constructors

        protected internal InstanceBase(string id, string type, string name, double ceiling)
        {
            Uid = id;
            Type = type;
            Name = name;
            Ceiling = ceiling;

            _init();
        }

        protected internal InstanceBase(string type, string name, double ceiling)
            : this(Guid.NewGuid().ToString("D"), type, name, ceiling)
        {
        }

        #endregion

        #region Methods

        public void OnPropertyChanged(int action, object value, [CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            if (action != -1) RaiseModified(action, value);
        }

        #region Security Features

        protected bool Protect(string password)
        {
            Salt = Protection.NewSalt();
            Hash = Protection.ComputeHash(password, Salt, _rounds);
            IsProtected = true;
            IsLocked = true;
            return true;
        }
        private bool VerifyPassword(string password)
        {
            return Protection.ComputeHash(password, Salt, _rounds) == Hash;
        }
        protected bool Unprotect(string password)
        {
            if (VerifyPassword(password))
            {
                Hash = null;
                Salt = null;
                IsLocked = false;
                IsProtected = false;
                return true;
            }
            return false;
        }
        public bool Unlock(string password)
        {
            if (IsLocked)
            {
                if (IsProtected)
                {
                    return Unprotect(password);
                }
                else
                    IsLocked = false;
            }
            return true;
        }
        public bool Lock(string password)
        {
            if (!IsLocked)
            {
                if (string.IsNullOrEmpty(password))
                { IsLocked = true; return true; }
                return Protect(password);
            }
            return false;
        }
        Protection? IProtectable.GetProtection()
        {
            if (!IsProtected)
                return null;
            return new Protection(Hash, Salt, "SHA-256", _rounds);
        }

        #endregion

        private void _setModifiable()
        {
            IsModifiable = !IsLocked && !IsSealed;
        }

        private void RaiseModified(int action, object value)
        {
            Modified?.Invoke(this, new ModificationEventArgs(action, this, value));
        }

        private void _init()
        {
            Students = new ObservableCollection<Student>();
            Sessions = new ObservableCollection<SessionBase>();
            Students.CollectionChanged += Students_CollectionModified;
            Sessions.CollectionChanged += Sessions_CollectionModified;
            Modified += Instance_Modified;
        }

        #region Event Processing

        private void Instance_Modified(object sender, ModificationEventArgs e)
        {

        }

        private void Sessions_CollectionModified(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add: _addSession(e.NewItems[0] as SessionBase); break;
                case NotifyCollectionChangedAction.Remove: _removeSession(e.OldItems[0] as SessionBase); break;
            }
                
        }

        private void _removeSession(SessionBase session)
        {
            session.Modified -= Session_Modified;
            session.ExamEntryModified -= Session_EntryModified;
            SessionsCollectionModified?.Invoke(this, new ModificationEventArgs(ModificationAction.Removed, Sessions, this, session));
        }

        private void _addSession(SessionBase session)
        {
            session.Modified += Session_Modified;
            session.ExamEntryModified += Session_EntryModified;
            SessionsCollectionModified?.Invoke(this, new ModificationEventArgs(ModificationAction.Added, Sessions, this, session));
        }

        private void Session_EntryModified(object sender, ModificationEventArgs e)
        {
            SessionExamEntryModified?.Invoke(this, e);
        }

        //notify win
        private void Session_Modified(object sender, ModificationEventArgs e)
        {
            e.Container = this;
            SessionModified?.Invoke(this, e);
        }





        //notify win
        private void Students_CollectionModified(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add: _addStudent(e.NewItems[0] as Student); break;
                case NotifyCollectionChangedAction.Remove: _removeStudent(e.OldItems[0] as Student); break;
            }
        }

        //notify win
        private void Student_Modified(object sender, ModificationEventArgs e)
        {
            StudentModified?.Invoke(this, null);
        }

        private void _addStudent(Student student)
        {
            student.Modified += Student_Modified;
            StudentsCollectionModified?.Invoke(this, new ModificationEventArgs(ModificationAction.Added, Students, this, student));
        }

        private void _removeStudent(Student student)
        {
            student.Modified -= Student_Modified;
            StudentsCollectionModified?.Invoke(this, new ModificationEventArgs(ModificationAction.Removed, Students, this, student));
        }

        #endregion

        public override string ToString()
        {
            return $"Instance {{ Name:" + Name + "}";
        }

        #endregion
    }
}
