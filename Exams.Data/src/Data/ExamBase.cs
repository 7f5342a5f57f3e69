/*
 * Base for an exam tied to one session. It mirrors the session's students and modules through
 * abstract add and remove hooks, and keeps per-student supplements. It relays property and entry
 * changes as Modified, EntryModified, Upset and PropertyChanged events. The constructor subscribes
 * to the session and seeds it with the session's current students. AddStudent therefore runs
 * before any derived constructor body has executed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Exams.Data
{

    public abstract partial class ExamBase : Castable, IIdentifiable, IProtectable, INotifyPropertyChanged
    {
        #region Fields

        public const string GROUP_NAME = "Exam";
        private string _name;
        private string _nameL1;
        private double _weight = 1d;
        private bool _isModifiable = true;
        private string _type;
        private DateTime? _startDate;
        private DateTime? _endDate;
        /// <summary>
        /// Protected so derived classes can fill it. Outside code sees it only through the
        /// read-only Supplements view.
        /// </summary>
        protected Dictionary<Student, Supplement> SupplementsCollection = new Dictionary<Student, Supplement>();

        #endregion Fields

        #region Constructors

        public ExamBase(SessionBase session, string id, string type, string name, double weight)
        {
            // Session must be assigned before _init runs, because _init dereferences it to
            // subscribe and to enumerate students.
            Type = type;
            Uid = id;
            Session = session;
            Name = name;
            Weight = weight;

            _init();
        }
        public ExamBase(SessionBase session, string type, string name, double weight)
            : this(session, Guid.NewGuid().ToString("D"), type, name, weight)
        {
        }

        #region Initialization

        private void _init()
        {
            Session.ModulesCollectionModified += Session_ModulesCollectionModified;
            Session.StudentsCollectionModified += Session_StudentsCollectionModified;
            // Students already in the session are added at once. Students added later arrive
            // through the StudentsCollectionModified event.
            foreach (Student student in Session.Students)
                AddStudent(student);
        }

        private void Session_StudentsCollectionModified(object sender, ModificationEventArgs e)
        {
            // Only the actions Added and Removed reach the hooks, and any other action is ignored. The
            // parameter is cast with as, so a parameter of another type reaches the hook as null.
            switch (e.Action)
            {
                case ModificationAction.Added: AddStudent(e.Parameter as Student); break;
                case ModificationAction.Removed: RemoveStudent(e.Parameter as Student); break;
            }
        }

        private void Session_ModulesCollectionModified(object sender, ModificationEventArgs e)
        {
            switch (e.Action)
            {
                case ModificationAction.Added: AddModule(e.Parameter as ModuleBase); break;
                case ModificationAction.Removed: RemoveModule(e.Parameter as ModuleBase); break;
            }
        }

        protected abstract void AddStudent(Student student);
        protected abstract void RemoveStudent(Student student);
        protected abstract void RemoveModule(ModuleBase module);
        protected abstract void AddModule(ModuleBase module);

        #endregion Initialization


        #endregion Constructors

        public string Uid { get; protected set; }
        public string GroupName => GROUP_NAME;

        public string Name { get => _name; set { if (value != _name) { _name = value; OnPropertyChanged(4, value); } } }
        public string NameL1 { get => _nameL1; set { if (value != _nameL1) { _nameL1 = value; OnPropertyChanged(4, _nameL1); } } }

        public double Weight
        {
            get => _weight;
            set { if (_weight != value) { _weight = value; OnPropertyChanged(2, value); } }
        }

        /// <summary>
        /// Not stored: it is always read from the session and raises no change event of its own.
        /// </summary>
        public double Ceiling => Session.Ceiling;

        public bool IsModifiable { get => _isModifiable; set { if (_isModifiable != value) { _isModifiable = value; OnPropertyChanged(0, value); } } }
        public string Type
        {
            get => _type;
            set
            {
                if (_type != value)
                {
                    _type = value;
                    OnPropertyChanged(0, value);
                }
            }
        }

        public DateTime? StartDate { get => _startDate; set { if (value != _startDate) { _startDate = value; OnPropertyChanged(0, StartDate); } } }
        public DateTime? EndDate { get => _endDate; set { if (value != _endDate) { _endDate = value; OnPropertyChanged(0, EndDate); } } }

        public SessionBase Session { get; protected set; }
        public bool Initializing { get; private set; }
        public event ModificationEventHandler EntryModified;
        public event UpsetEventHandler Upset;
        public event ModificationEventHandler Modified;

        /// <summary>
        /// These only toggle Initializing and do not by themselves suppress any events.
        /// </summary>
        public virtual void BeginInit()
        {
            Initializing = true;
        }

        public virtual void EndInit()
        {
            Initializing = false;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public abstract void Dispose();


        public event ModificationEventHandler SupplementModified;

        /// <summary>
        /// A read-only view over SupplementsCollection rather than a snapshot, so it reflects later
        /// changes.
        /// </summary>
        public IReadOnlyDictionary<Student, Supplement> Supplements => SupplementsCollection;

        /// <summary>
        /// Raised with action 1, the supplement as subject and the new value. Unlike entry changes,
        /// no Upset follows.
        /// </summary>
        public void RaiseSupplementModified(Supplement supplement, object value)
        {
            SupplementModified?.Invoke(this, new ModificationEventArgs(1, supplement, value));
        }
        private void RaiseModified(int action, object value)
        {
            Modified?.Invoke(this, new ModificationEventArgs(action, this, value));
        }

        /// <summary>
        /// Forwards the entry change with this exam as sender but the original event arguments,
        /// then raises Upset. Upset therefore always follows EntryModified.
        /// </summary>
        protected void RaiseEntryModified(object sender, ModificationEventArgs e)
        {
            EntryModified?.Invoke(this, e);
            RaiseUpset();
        }

        private void RaiseUpset()
        {
            Upset?.Invoke(this);
        }

        /// <summary>
        /// Walks the session's modules and stops at the first one for which Contains reports the
        /// student. Returns false when the session has no modules.
        /// </summary>
        public bool Includes(Student student)
        {
            foreach (var module in Session.Modules)
                if (Contains(student, module))
                    return true;
            return false;
        }

        /// <summary>
        /// Modified is raised before PropertyChanged, so Modified listeners run after the new value
        /// is stored but before bound views are notified.
        /// </summary>
        private void OnPropertyChanged(int action, object value, [CallerMemberName] string name = null)
        {
            RaiseModified(action, value);
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
