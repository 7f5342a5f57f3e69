using System;

namespace Exams
{
    /// <summary>
    /// Represents the interface to be implemented by the columns to be displayed on a table on a
    /// result sheet
    /// </summary>
    public interface ISheetColumn
    {
        /// <summary>
        /// Gets a backing object used to store extra informations on this column
        /// </summary>
        object Tag { get; set; }

        /// <summary>
        /// When overriden, gets a value indicating whether the column is selected on
        /// a results sheet or not
        /// </summary>
        bool IsSelected { get; set; }

        /// <summary>
        /// Gets a value indicating whether the program should exclude or not this column
        /// as a sortable column
        /// </summary>
        bool Hideable { get; set; }

        /// <summary>
        /// Gets a value indicating whether the program should start trying to check if a given sheet row should be
        /// sorted by this column
        /// </summary>
        bool IsSorted { get; set; }

        /// <summary>
        /// Gets the state flags of this column
        /// </summary>
        ColumnFlags Flags { get; }

        /// <summary>
        /// Gets the kind of cells hosted by this column
        /// </summary>
        CellType Type { get; }
    }
}
