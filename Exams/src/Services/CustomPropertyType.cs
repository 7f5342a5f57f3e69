using Exams.Data;
using System;

namespace Exams.Services
{
    /// <summary>
    /// Represents the basic set of custom property types
    /// </summary>
    public enum CustomPropertyType : byte
    {
        /// <summary>
        /// Identifies a custom property of type string
        /// </summary>
        String = 1,

        /// <summary>
        /// Identifies a custom property of type int
        /// </summary>
        Int = 2,

        /// <summary>
        /// Identifies a custom property of type double or equivalent
        /// </summary>
        Double = 4,

        /// <summary>
        /// Identifies a custom property of type date time or equivalent
        /// </summary>
        DateTime = 8,

        /// <summary>
        /// Identifies a custom property of type boolean or bit
        /// </summary>
        Boolean = 16
    }
}
