/*
 * Names a group of modules, with a second-language name alongside, and an identifier that is
 * either generated or supplied and cannot be changed from outside afterward. Unlike modules,
 * families report edits only through PropertyChanged, once for each actual change of a name, and
 * raise no Modified event.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Exams.Data

{
    public class ModuleFamily : IIdentifiable, INotifyPropertyChanged
    {
        public const string GROUP_NAME = "ModuleFamily";
        /// <summary>
        /// Uses a new hyphenated Guid string as the identifier; the two-argument constructor takes
        /// the identifier from the caller instead.
        /// </summary>
        public ModuleFamily(string name)
        {
            Name = name;
            Uid = Guid.NewGuid().ToString("D");
        }

        public ModuleFamily(string uid, string name)
        {
            Name = name;
            Uid = uid;
        }

        public string Uid { get; private set; }

        string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                if (value != _name)
                {
                    _name = value;
                    OnPropertyChanged();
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
                    OnPropertyChanged();
                }
            }
        }

        public string GroupName => GROUP_NAME;
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName]string name = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); 
    }
}
