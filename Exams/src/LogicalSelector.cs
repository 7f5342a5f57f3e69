using System;
using System.Collections.Generic;
using System.Linq;

namespace Exams
{
    class LogicalSelector
    {
        public static int GetIndex<T>(IList<T> entities, int? deletedIndex)
        {
            // if list is empty, return -1, else return 0
            if (deletedIndex == null) return entities.Any() ? 0 : -1;

            // if list contains such an entry, select it. Else select the last entry.
            return (entities.Count() > deletedIndex) ? deletedIndex.Value : entities.Count() - 1;
        }

        public static T GetSelection<T>(IList<T> entities, int? deletedIndex = null) where T : class
        {
            var i = GetIndex(entities, deletedIndex);

            if (i > -1)
                return entities.ElementAt(i);

            return null;
        }

        public static T GetSelection<T>(IList<T> entities, int?[] deletedIndexes) where T : class
        {
            return null;
        }
    }
}
