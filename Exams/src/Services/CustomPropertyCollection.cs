/*
 * A named group of custom properties that also serves as an ICollection. Properties can be added
 * by name and type, which builds the matching CustomProperty<T> tagged with this group, or as
 * ready-made objects; removal works by name or by reference.
 */
using Exams.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Exams.Services
{
    public class CustomPropertyCollection : ICollection<CustomProperty>
    {
        private readonly List<CustomProperty> Data = new List<CustomProperty>();

        public CustomPropertyCollection(string groupName)
        {
            GroupName = groupName;
        }

        public string GroupName { get; set; }

        public int Count => Data.Count;

        /// <summary>
        /// Never assigned, so it is always false.
        /// </summary>
        public bool IsReadOnly { get; }

        /// <summary>
        /// Removes every property with this name, so duplicates added through Add(CustomProperty)
        /// are removed as well.
        /// </summary>
        public void Remove(string property)
        {
            Data.RemoveAll(x => x.PropertyName == property);
        }

        /// <summary>
        /// Does nothing when a property with this name already exists or when the type is not one
        /// of the five handled cases; the new property takes the collection's GroupName.
        /// </summary>
        public void Add(string property, CustomPropertyType type)
        {
            if (!Data.Any(x => x.PropertyName == property))
            {
                CustomProperty c = null;
                switch (type)
                {
                    case CustomPropertyType.String:
                        c = new CustomProperty<string>(property, GroupName);
                        break;
                    case CustomPropertyType.Int:
                        c = new CustomProperty<int>(property, GroupName);
                        break;
                    case CustomPropertyType.Double:
                        c = new CustomProperty<double>(property, GroupName);
                        break;
                    case CustomPropertyType.DateTime:
                        c = new CustomProperty<DateTime>(property, GroupName);
                        break;
                    case CustomPropertyType.Boolean:
                        c = new CustomProperty<bool>(property, GroupName);
                        break;
                }
                if (c != null) Data.Add(c);
            }
        }

        /// <summary>
        /// Adds with no name or group check, so the same name can appear twice this way.
        /// </summary>
        public void Add(CustomProperty item)
        {
            Data.Add(item);
        }

        public void Clear()
        {
            Data.Clear();
        }

        /// <summary>
        /// Uses reference comparison, so a different object with the same name is not found.
        /// </summary>
        public bool Contains(CustomProperty item)
        {
            return Data.Any(x => x == item);
        }

        public void CopyTo(CustomProperty[] array, int arrayIndex)
        {
            Data.CopyTo(array, arrayIndex);
        }

        public bool Remove(CustomProperty item)
        {
            return Data.Remove(item);
        }

        public IEnumerator<CustomProperty> GetEnumerator()
        {
            return Data.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return Data.GetEnumerator();
        }
    }
}
