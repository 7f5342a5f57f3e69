/*
 * Base for a student's exam entry, tying a fixed Student to a nullable numeric Value; changing
 * Value raises Modified with code Where.EntryValue and then PropertyChanged. Uid and Name are
 * plain settable properties that raise no notifications, and GroupName is always the constant
 * "Entry".
 */
using System.ComponentModel;

namespace Exams.Data
{
    public abstract class EntryBase : IIdentifiable , INotifyPropertyChanged
    {
        private double? _value=null;

        public const string GROUP_NAME = "Entry";
        public EntryBase( Student student)
        {
            this.Student = student;
        }

        /// <summary>
        /// Gets the student
        /// </summary>
        public Student Student { get; }

        /// <summary>
        /// Gets the unique uid
        /// </summary>
		public string Uid { get;  set; }

        /// <summary>
        /// Gets the group name of the entry.
        /// </summary>
		public string GroupName
        {
            get { return GROUP_NAME; }
        }

        /// <summary>
        /// Gets or sets the name of the entry
        /// </summary>
		public string Name { get;  set; }


        public double? Value
        {
            get { return _value; }
            set
            {
                // Nullable comparison treats null and any number as different, so setting the
                // first score or clearing one both raise events; setting the same value again
                // raises nothing.
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged( (int)Where.EntryValue , value);
                }
            }
        }
        public event ModificationEventHandler Modified;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(int code, object value, [System.Runtime.CompilerServices.CallerMemberName] string name = null)
        {
            // Modified goes out before PropertyChanged, the reverse of Person's order.
            // CallerMemberName supplies the property name for PropertyChanged only, while Modified
            // carries the code instead.
            RaiseModified(code, value);
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        
        protected void RaiseModified(int code, object value)
        {
            Modified?.Invoke(this, new ModificationEventArgs(code , this, value));
        }
    }
}
