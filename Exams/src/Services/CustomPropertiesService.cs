/*
 * Document-level access to custom properties, grouped by name in the document's CustomProperties
 * map. It adds each property to its group's collection and creates that group on first use. It
 * also sets typed values on items and lists an item's values for every property in the item's
 * GroupName.
 */
using Exams.Data;
using System;
using System.Collections.Generic;

namespace Exams.Services
{
    public class CustomPropertiesService
    {
        Document _doc;

        internal CustomPropertiesService(Document document)
        {
            _doc = document;
        }

        /// <summary>
        /// The collection is keyed and named after the property's own GroupName.
        /// </summary>
        public void Add (CustomProperty property)
        {
            if (!_doc.CustomProperties.ContainsKey(property.GroupName))
            {
                _doc.CustomProperties.Add(property.GroupName, new CustomPropertyCollection(property.GroupName));
            }
            _doc.CustomProperties[property.GroupName].Add(property);
        }

        public void Add (string propertyName, string group, CustomPropertyType type)
        {
            // Builds the property through CustomProperty.Create, which returns null for an
            // unsupported type.
            Add(CustomProperty.Create(propertyName, group, type));
        }

        public void Set<T>(IIdentifiable item, CustomProperty property, T value) where T : IConvertible
        {
            Cast<T>(property).Set(item, value);
        }

        /// <summary>
        /// The switch casts to the concrete class named by the property's Type tag, and the final
        /// as-cast gives null when T differs; an Int property asked for through Cast&lt;double&gt;,
        /// for example, yields null.
        /// </summary>
        private CustomProperty<T> Cast<T>(CustomProperty property) where T : IConvertible
        {
            CustomProperty c = null;
            switch (property.Type)
            {
                case CustomPropertyType.String:
                    c = (CustomProperty<string>)property;
                    break;

                case CustomPropertyType.Int:
                    c = (CustomProperty<int>)property;
                    break;

                case CustomPropertyType.Double:
                    c = (CustomProperty<double>)property;
                    break;

                case CustomPropertyType.DateTime:
                    c = (CustomProperty<DateTime>)property;
                    break;

                case CustomPropertyType.Boolean:
                    c = (CustomProperty<bool>)property;
                    break;
            }
            return c as CustomProperty<T>;
        }

        /// <summary>
        /// Returns an empty list when the item's group has no properties; properties that hold no
        /// value for this item appear with a null value.
        /// </summary>
        public List<Tuple<string,object>> GetData(IIdentifiable item)
        {
            List<Tuple<string,object>> result = new List<Tuple<string,object>>();
            if (_doc.CustomProperties.ContainsKey(item.GroupName))
            {
                foreach (CustomProperty p in _doc.CustomProperties[item.GroupName])
                {
                    result.Add(new Tuple<string, object>(p.PropertyName, p.GetValue(item)));
                }
            }
            return result;
        }
    }
}
