using System;

namespace Exams.Serialization
{
    /// <summary>
    /// Represents the different kind of adjustments that the serialization process should
    /// do when serializing a DateTime object with a more precise goal
    /// </summary>
    enum DateTimeSerializationKind
    {
        /// <summary>
        /// Identifies the case when the DateTime object will serve to represet a date
        /// in this case only the date part will be kept while the time parts will be removed
        /// </summary>
        Date,

        /// <summary>
        /// Identifies the case when the DateTime object will serve to represent the time
        /// in this case only the time part of the DateTime object will be kept while the
        /// date part will be overridden by space
        /// </summary>
        Time
    }
}
