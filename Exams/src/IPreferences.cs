using System.Collections.Generic;

namespace Exams
{
    /// <summary>
    /// Represents the interface to be implemented by the object that can render their stats as key value pairs
    /// </summary>
    public interface IPreferences
    {
        /// <summary>
        /// Gets the unique id identifying separate sections when it comes to exporting the data to XML or JSON formats
        /// for preservation when installing new versions
        /// </summary>
        string PreferenceId { get; }

        /// <summary>
        /// Gets the preferences inside the given dictionary as key value pair
        /// </summary>
        /// <param name="h"></param>
        void GetPreferences(IDictionary<string, object> h);
    }
}
