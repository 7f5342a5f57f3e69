/*
 * Typed custom fields attached to items through the item's Uid. The abstract CustomProperty gives
 * a name, a group, a type tag and untyped read access. CustomProperty<T> stores one value of T per
 * item Uid in a dictionary, and Create picks the right T from a CustomPropertyType value.
 */
using Exams.Data;
using System;
using System.Collections.Generic;

namespace Exams.Services
{
    public abstract class CustomProperty
    {
        public CustomProperty(string groupName)
        {
            GroupName = groupName;
        }

        /// <summary>
        /// Set by the generic subclass's constructor; the base constructor only takes the group.
        /// </summary>
        public string PropertyName { get; protected set; }

        public string GroupName { get; protected set; }

        public string Id { get; set; }

        public CustomPropertyType Type { get; protected set; }

        public abstract bool Includes(IIdentifiable item);

        public abstract object GetValue(IIdentifiable item);

        /// <summary>
        /// Only the five listed types are handled; any other CustomPropertyType value gives null.
        /// </summary>
        internal static CustomProperty Create(string name, string group, CustomPropertyType type)
        {
            switch (type)
            {

                case CustomPropertyType.String:
                    return new CustomProperty<string>(name, group);

                case CustomPropertyType.Int:
                    return new CustomProperty<int>(name, group);

                case CustomPropertyType.Double:
                    return new CustomProperty<double>(name, group);

                case CustomPropertyType.DateTime:
                    return new CustomProperty<DateTime>(name, group);

                case CustomPropertyType.Boolean:
                    return new CustomProperty<bool>(name, group);
            }
            return null;
        }
    }

    public class CustomProperty<T> : CustomProperty where T : IConvertible
    {
        private Dictionary<string, T> Data { get; } = new Dictionary<string, T>();

        public CustomProperty(string propertyName, string groupName) : base(groupName)
        {
            PropertyName = propertyName;

            // The type tag follows T, so Type matches the generic argument for these five types;
            // for any other IConvertible T it stays at the enum's default value.
            if (typeof(T) == typeof(double))
                Type = CustomPropertyType.Double;
            else if (typeof(T) == typeof(int))
                Type = CustomPropertyType.Int;
            else if (typeof(T) == typeof(DateTime))
                Type = CustomPropertyType.DateTime;
            else if (typeof(T) == typeof(string))
                Type = CustomPropertyType.String;
            else if (typeof(T) == typeof(bool))
                Type = CustomPropertyType.Boolean;
        }


        /// <summary>
        /// One value per item Uid: setting a value again overwrites the earlier one.
        /// </summary>
        public void Set(IIdentifiable item, T value)
        {
            if (Data.ContainsKey(item.Uid))
                Data[item.Uid] = value;
            else
                Data.Add(item.Uid, value);
        }

        private bool _correct(T value)
        {
            return true;
        }

        /// <summary>
        /// Throws KeyNotFoundException when the item has no value; GetValue is the non-throwing
        /// form.
        /// </summary>
        public T Get(IIdentifiable item)
        {
            return Data[item.Uid];
        }

        public override bool Includes(IIdentifiable item)
        {
            return Data.ContainsKey(item.Uid);
        }

        public override object GetValue(IIdentifiable item)
        {
            // Returns null for items without a value; value types come back boxed, so an int 5 is
            // returned as an object holding 5.
            if (!Includes(item)) return null;
            return Data[item.Uid];
        }
    }
}
