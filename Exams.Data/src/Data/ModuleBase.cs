/*
 * Holds the shared state of an exam module: an identifier, a fixed type string, names, a ceiling
 * value, an unweighted flag and a family link. Each tracked setter ignores a write equal to the
 * current value. Otherwise it goes through OnPropertyChanged, which raises Modified with an action
 * code and the new value, then raises PropertyChanged for binding. Concrete modules come from
 * subclasses, which call one of the protected constructors.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;


namespace Exams.Data



{
    public abstract class ModuleBase : Castable, IIdentifiable, INotifyPropertyChanged
    {
        public const string GROUP_NAME = "Module";
        /// <summary>
        /// Starts at -1 and is never changed by this class; setting it raises no event of either
        /// kind.
        /// </summary>
        public int Slot { get; set; } = -1;
        /// <summary>
        /// Name and Ceiling are assigned through their setters, so they pass through
        /// OnPropertyChanged; Type is written straight to its field and has no setter afterward, so
        /// it stays fixed for the module's life.
        /// </summary>
        protected ModuleBase(string uid, string type, string name, double ceiling)
        {
            Uid = uid;
            _type = type;
            Name = name;
            Ceiling = ceiling;
        }

        /// <summary>
        /// Generates the identifier as a new Guid in the hyphenated form of 8-4-4-4-12 hex digits.
        /// </summary>
        protected ModuleBase(string type, string name, double ceiling)
            : this(Guid.NewGuid().ToString("D"), type, name, ceiling)
        {
            
        }


        string _name;
        public string Type => _type;

        string _type;

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged(0, value);
                }
            }
        }

        string _nameL1;
        public string NameL1
        {
            get { return _nameL1; }
            set
            {
                if (value != _nameL1)
                {
                    _nameL1 = value;
                    OnPropertyChanged(0, _nameL1);
                }
            }
        }

        double _ceiling;
        public double Ceiling
        {
            get { return _ceiling; }
            set
            {
                if (_ceiling != value)
                {
                    _ceiling = value;
                    OnPropertyChanged(0, value);
                }
            }
        }

        bool _isWeightLess;
        public bool IsUnweighted
        {
            get { return _isWeightLess; }
            set
            {
                if (_isWeightLess != value)
                {
                    _isWeightLess = value;
                    // Reports action code 5, while the other tracked setters in this class report
                    // 0.
                    OnPropertyChanged(5, value);
                }
            }
        }

        ModuleFamily _family;

        public ModuleFamily Family
        {
            get { return _family; }
            set
            {
                if (_family != value)
                {
                    _family = value;
                    OnPropertyChanged(0, value);
                }
            }
        }

        #region Interfaces
        

        public string Uid { get; private set; }
        public event ModificationEventHandler Modified;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// An action of -1 raises only PropertyChanged and skips Modified; any other code raises
        /// Modified first, carrying this module and the value. The property name comes from the
        /// calling setter through CallerMemberName.
        /// </summary>
        protected virtual void OnPropertyChanged(int action, object value, [CallerMemberName] string name = null)
        {
            if (action != -1)
            {
                RaiseModified(action, value);
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        protected void RaiseModified(int action, object value)
        {
            Modified?.Invoke(this, new ModificationEventArgs(action, this, value));
        }
        public string GroupName => GROUP_NAME;
        #endregion
        public override string ToString()
        {
            return "Module {Name:" + Name + ", Type:" + Type + "}";
        }
    }
}
