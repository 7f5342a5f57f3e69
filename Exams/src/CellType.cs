using System;

namespace Exams
{
    /// <summary>
    /// Represents the value specifying how a sheet should behave based on the attributes of the cell
    /// that is handling it
    /// </summary>
    public enum CellType
    {
        /// <summary>
        /// Identifies a column that doesn't have any specialized behavior and can be sorted like
        /// others
        /// </summary>
        None = 0x0,

        /// <summary>
        /// Represents a savable column in the store
        /// </summary>
        Entry = 0x1,

        /// <summary>
        /// The column on the scores table displaying the names of the students
        /// </summary>
        Student = 0x2,

        /// <summary>
        /// The cell on the scores table host the rank of a student
        /// </summary>
        Rank = 0x3,

        /// <summary>
        /// The cell on the scores table displaying the average of a student
        /// </summary>
        Average = 0x4,

        /// <summary>
        /// The cell on the session table displaying the total of the student in
        /// all executions of the session
        /// </summary>
        Total = 0x5,

        /// <summary>
        /// The cell on the sessions table displaying the validation cell of the students
        /// in the session
        /// </summary>
        Validation = 0x6,

        /// <summary>
        /// The cell on the session table displaying the student ranks in the session gains
        /// also the effect of changing the sorting comparer
        /// </summary>
        Index = 0x7,

        /// <summary>
        /// Identifies a cell displaying the supplementation on the sessions table
        /// </summary>
        Supplements = 0x8,

        /// <summary>
        /// Identifies a cell on the scores table displaying particular information
        /// about a given module. Modules are identified by their IDs
        /// </summary>
        Module = 0x10
    }
}
