/*
 * Keeps string name/value pairs for one registry subkey under the current user, with typed reads
 * and writes on top. The constructor builds the subkey path from a tag and can load the existing
 * values into an in-memory dictionary. SetValue turns values into invariant-culture strings in
 * that dictionary, and Get<T> parses them back, falling back to a default. Nothing reaches the
 * registry until Save, which writes every held value and creates the key if needed. Static
 * instances share fixed tags, and Memory is built on first use.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Exams
{
    public class InfoFactory
    {

        /// <summary>
        /// With load false the dictionary starts empty, so a later Save writes only values set
        /// since then and leaves the other registry values under the key as they are.
        /// </summary>
        private InfoFactory(String tag, Boolean load)
        {

            _data = new Dictionary<String, String>();
            _prefs = Env.Expand(@"SOFTWARE\$CompanyName$\$AppName$\" + tag);

            // A null or empty tag would leave a trailing backslash after the concatenation above,
            // so the path is rebuilt without the tag segment.
            if (String.IsNullOrEmpty(tag))
                _prefs = Env.Expand(@"SOFTWARE\$CompanyName$\$AppName$"); ;

            if (load)
                Load();

        }

        #region Statics

        /// <summary>
        /// Invariant culture keeps stored numbers independent of the user's locale, so 1.5 is
        /// written as "1.5" and read back the same way.
        /// </summary>
        private static CultureInfo _invar = CultureInfo.InvariantCulture;

        /// <summary>
        /// These are created when the type initializes, and each reads the registry once at that
        /// point; later changes made outside the process are not seen.
        /// </summary>
        public static InfoFactory Settings = new InfoFactory("Settings", true);
        public static InfoFactory Root { get; } = new InfoFactory(null, true);
        public static InfoFactory Paths = new InfoFactory("Paths", true);

        #endregion

        #region Methods Statics

        /// <summary>
        /// Returns a new instance filled from the registry, unlike Get(tag), which starts empty and
        /// suits write-only use.
        /// </summary>
        public static InfoFactory Query(String tag)
        {
            return new InfoFactory(tag, true);
        }

        public static InfoFactory Get(String tag)
        {
            return new InfoFactory(tag, false);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns def when the name is absent or the text fails to parse. Enums are read as text
        /// and passed to Enum.Parse, which accepts names or numbers ("2" gives the member whose
        /// value is 2) but throws on unknown text instead of returning def.
        /// </summary>
        public T Get<T>(String name, T def) where T : IConvertible
        {
            if (typeof(T).IsEnum)
            {
                String retval = Get<String>(name, def.ToString());

                return (T)Enum.Parse(typeof(T), retval);
            }

            // Text made only of digits is treated as a numeric timestamp and goes through
            // Formatter.FromLong; any other text must be in the round-trip "O" format that
            // SetValue writes, or ParseExact throws.
            if (typeof(T) == typeof(DateTime))
            {

                Object d2 = def;
                Object d = null;
                String s = Get<String>(name, null);
                if (s != null)
                {
                    if (Regex.IsMatch(s, "^[0-9]+$"))
                    {
                        d = Formatter.FromLong(Get<Int64>(name, Formatter.TimestampOf((DateTime)d2)));
                    }
                    else
                    {
                        d = DateTime.ParseExact(s, "O", CultureInfo.InvariantCulture);
                    }   
                }
                return (T)(d ?? def);
            }

            if (_data.ContainsKey(name))
            {

                String val = _data[name];

                if (typeof(T) == typeof(Double))
                {
                    Double retval;
                    return Double.TryParse(val, NumberStyles.Number, _invar, out retval) ? (T)(Object)retval : def;
                }
                else if (typeof(T) == typeof(Int64))
                {
                    Int64 retval;
                    return Int64.TryParse(val, NumberStyles.Number, _invar, out retval) ? (T)(Object)retval : def;
                }
                else if (typeof(T) == typeof(Int32))
                {
                    Int32 retval;
                    return Int32.TryParse(val, NumberStyles.Number, _invar, out retval) ? (T)(Object)retval : def;
                }
                else if (typeof(T) == typeof(Boolean))
                {
                    // Booleans are stored as integers: "1" reads true, any other integer such as
                    // "0" or "2" reads false, and non-numeric text returns def.
                    Int32 retval;
                    return Int32.TryParse(val, NumberStyles.Number, _invar, out retval) ? (T)(Object)(retval == 1) : def;
                }
                else if (typeof(T) == typeof(String))
                {
                    return (T)(Object)val;
                }
                else if (typeof(T) == typeof(Single))
                {
                    Single retval;
                    return Single.TryParse(val, NumberStyles.Number, _invar, out retval) ? (T)(Object)retval : def;
                }
                else
                {
                    // The type check only runs when the name exists, so an absent name returns def
                    // even for types that are not supported.
                    throw new Exception("This type is not allowed");
                }

            }
            return def;
        }

        public String Tag { get; }

        private void _saveBool(String name, Boolean value)
        {
            _saveString(name, (value == true ? 1 : 0).ToString(_invar));
        }

        public Boolean Contains(String name)
        {
            return _data.ContainsKey(name);
        }

        /// <summary>
        /// Adds the entry or replaces its value; changes stay in memory until Save.
        /// </summary>
        private void _saveString(String name, String value)
        {
            if (_data.ContainsKey(name))
            {
                _data[name] = value;
                return;
            }
            _data.Add(name, value);
        }

        /// <summary>
        /// Returns this so calls can be chained. DateTime is stored as "O" text through a recursive
        /// call, and enums are stored as their Int32 value. Null or any other type throws.
        /// </summary>
        public InfoFactory SetValue(String name, Object value)
        {

            if (value is Boolean)
            {
                _saveBool(name, (Boolean)value);
                return this;
            }
            if (value is Int32)
            {
                _saveString(name, ((Int32)value).ToString(_invar));
                return this;
            }
            if (value is Double)
            {
                _saveString(name, ((Double)value).ToString(_invar));
                return this;
            }
            if (value is String)
            {
                _saveString(name, (String)value);
                return this;
            }
            if (value is Int64)
            {
                _saveString(name, ((Int64)value).ToString(_invar));
                return this;
            }
            if (value is DateTime)
            {
                SetValue(name, String.Format("{0:O}", (DateTime)value));
                return this;
            }
            if (value != null && value.GetType().IsEnum)
            {
                return SetValue(name, (Int32)value);
            }

            throw new Exception("Type: [" + value?.GetType()?.Name + "] not allowed");

        }

        /// <summary>
        /// Opens the key for writing, or creates it when it is missing; in both cases _push writes
        /// the values and closes the key.
        /// </summary>
        public void Save()
        {

            var rg = Registry.CurrentUser.OpenSubKey(_prefs, true);

            if (rg == null)
            {
                var key = Registry.CurrentUser.CreateSubKey(_prefs);
                _push(key);
            }
            else
                _push(rg);
        }

        /// <summary>
        /// Each entry is written as a string value. Registry values that are not in the dictionary
        /// are left untouched.
        /// </summary>
        private void _push(RegistryKey key)
        {

            foreach (var item in _data)
            {
                String l_name = item.Key;
                key.SetValue(l_name, _data[item.Key], RegistryValueKind.String);
            }

            key.Close();
        }

        /// <summary>
        /// Entries already in the dictionary win over the registry copy, so values set before Load
        /// are kept.
        /// </summary>
        private void Load()
        {

            var key = Registry.CurrentUser.OpenSubKey(_prefs);
            if (key != null)
            {

                var names = key.GetValueNames();
                if (names != null)
                {
                    foreach (var name in names)
                    {
                        if (!_data.ContainsKey(name))
                            _data.Add(name, (String)key.GetValue(name, String.Empty));
                    }
                }
                key.Close();

            }
        }

        #endregion

        private Dictionary<String, String> _data;
        private String _prefs;

        #region Extensions

        /// <summary>
        /// Sets one value and then saves every value currently held, not just this one.
        /// </summary>
        public void Save(String name, Object value)
        {
            SetValue(name, value);
            Save();
        }

        #endregion

        #region Memory

        /// <summary>
        /// Built on the first access with the "mem" tag and cached, so later reads return the same
        /// instance.
        /// </summary>
        private static InfoFactory _memory;
        public static InfoFactory Memory
        {
            get
            {
                if (_memory != null) return _memory;
                return _getMemory();
            }
        }

        private static InfoFactory _getMemory()
        {
            _memory = InfoFactory.Query("mem");
            return _memory;
        }

        #endregion

    }
}
