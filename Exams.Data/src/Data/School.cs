/*
 * Holds a school's profile: names, short names, slogans and descriptions, each with a
 * second-language variant, plus postal address fields, a website, phone and email lists, and a
 * logo stream with its format. Each property setter raises PropertyChanged so bound views refresh,
 * and most skip the event when the new value equals the old one. The identifier is set once,
 * either generated or supplied, and later writes are ignored.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;

namespace Exams.Data
{

    public class School : IIdentifiable, INotifyPropertyChanged
    {
        /// <summary>
        /// Get-only, so the collection instance never changes; adding or removing entries is
        /// reported by the collection's own change events, not by PropertyChanged on School.
        /// </summary>
        public ObservableCollection<string> Phones { get; } = new ObservableCollection<string>();

        public ObservableCollection<string> Emails { get; } = new ObservableCollection<string>();

        public School()
        {
            Uid = Guid.NewGuid().ToString("D");
        }

        public School(string uid)
        {
            Uid = uid;
        }

        private string _uid;
        /// <summary>
        /// Accepts a write only while the field is null, so the value given by a constructor
        /// sticks; School(null) leaves it open for one later assignment.
        /// </summary>
        public string Uid
        {
            get { return _uid; }
            set
            {
                if (_uid == null)
                    _uid = value;
            }
        }


        #region INotifyProperty Implementation
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public, so outside code can raise a change notification under any name; with no
        /// argument, the name of the calling member is used.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string name = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        #endregion

        string _name;
        /// <summary>
        /// Name, short name, slogan, address, town, state and country each have an L1 twin with the
        /// same change rule, and each raises PropertyChanged under its own name.
        /// </summary>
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

        string _shortName;
        public string ShortName
        {
            get { return _shortName; }
            set
            {
                if (value != _shortName)
                {
                    _shortName = value;
                    OnPropertyChanged();
                }
            }
        }

        string _shortNameL1;
        public string ShortNameL1
        {
            get { return _shortNameL1; }
            set
            {
                if (value != _shortNameL1)
                {
                    _shortNameL1 = value;
                    OnPropertyChanged();
                }
            }
        }

        string _slogan;
        public string Slogan
        {
            get { return _slogan; }
            set
            {
                if (value != _slogan)
                {
                    _slogan = value;
                    OnPropertyChanged();
                }
            }
        }



        string _sloganL1;
        public string SloganL1
        {
            get { return _sloganL1; }
            set
            {
                if (value != _sloganL1)
                {
                    _sloganL1 = value;
                    OnPropertyChanged();
                }
            }
        }

        string _description;
        /// <summary>
        /// Has no equality check, so every assignment raises PropertyChanged even when the text is
        /// unchanged; DescriptionL1 behaves the same way.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
               
                _description = value;
                OnPropertyChanged();
            }
        }

        string _descriptionL1;
        public string DescriptionL1
        {
            get { return _descriptionL1; }
            set
            {

                _descriptionL1 = value;
                OnPropertyChanged();
            }
        }

        string _address;
        public string Address
        {
            get { return _address; }
            set
            {
                if (_address != value)
                {
                    _address = value;
                    OnPropertyChanged();
                }
            }
        }
        
        string _addressL1;
        public string AddressL1
        {
            get { return _addressL1; }
            set
            {
                if (_addressL1 != value)
                {
                    _addressL1 = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// _postCode backs PostCode, which is declared further down.
        /// </summary>
        string _postCode;
        string _town;
        public string Town
        {
            get { return _town; }
            set
            {
                if (_town != value)
                {
                    _town = value;
                    OnPropertyChanged();
                }
            }
        }

        string _townL1;
        public string TownL1
        {
            get { return _townL1; }
            set
            {
                if (value != _townL1)
                {
                    _townL1 = value;
                    OnPropertyChanged();
                }
            }
        }

        string _country;
        public string Country
        {
            get { return _country; }
            set
            {
                if (value != _country)
                {
                    _country = value;
                    OnPropertyChanged();
                }
            }
        }

        string _countryL1;
        public string CountryL1
        {
            get { return _countryL1; }
            set
            {
                if (value != _countryL1)
                {
                    _countryL1 = value;
                    OnPropertyChanged();
                }
            }
        }

        Stream _logo;
        /// <summary>
        /// Compares stream references, not contents, so assigning a different stream over the same
        /// bytes still notifies; the class only holds the stream and never opens, reads or disposes
        /// it.
        /// </summary>
        public Stream Logo
        {
            get { return _logo; }
            set
            {
                if(value != _logo)
                {
                    _logo = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// A plain auto-property: changing it raises no notification, so a view bound to it does
        /// not refresh on its own.
        /// </summary>
        public string LogoFormat { get; set; }

        string _state;


        public string State
        {
            get { return _state; }
            set
            {
                if (value != _state)
                {
                    _state = value;
                    OnPropertyChanged();
                }
            }
        }

        string _stateL1;
        public string StateL1
        {
            get { return _stateL1; }
            set
            {
                if (value != _stateL1)
                {
                    _stateL1 = value;
                    OnPropertyChanged();
                }
            }
        }

        public string PostCode
        {
            get { return _postCode; }
            set
            {
                if (value != _postCode)
                {
                    _postCode = value;
                    OnPropertyChanged();
                }
            }
        }
        string _website;
        public string Website
        {
            get { return _website; }
            set
            {
                if (_website != value)
                {
                    _website = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Notes created for a school copy this string into their TargetGroup, together with the
        /// school's Uid.
        /// </summary>
        public string GroupName => "School";
    }
}
