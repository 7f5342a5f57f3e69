using System.Collections.Generic;

namespace Exams.Views
{
    /// <summary>
    /// Represents the different kinds of display of the list of students in the left hand side panel
    /// of instances, sessions and modules
    /// </summary>
    public enum StudentDisplayType
    {
        /// <summary>
        /// Identifies an invalid display value. When this value is used, all display are disabled
        /// </summary>
        None,

        /// <summary>
        /// The students are displayed using a list selector
        /// </summary>
        List,

        /// <summary>
        /// The students are displayed using cards used to represent the students
        /// </summary>
        Card,

        /// <summary>
        /// Students are displayed using a data grid layout
        /// </summary>
        DataGrid,        
    }
}
