using System;

namespace Exams
{
    [Flags]
    public enum ReportCardCapability
    {
        /// <summary>
        /// Identifies a report card that doesn't have any valid capabilities
        /// </summary>
        None = 0,

        /// <summary>
        /// Identifies a report card that can generate a semester report card
        /// </summary>
        SessionCard = 0x1,

        /// <summary>
        /// Identifies a report card that can generate the end of the year report card
        /// </summary>
        GeneralCard = 0x2,

        /// <summary>
        /// Identifies a report card that support bilingual sheets generation
        /// </summary>
        Bilingual = 0x4,

        /// <summary>
        /// Identifies a report card that supports an extra date when
        /// handling semester report cards generation
        /// </summary>
        IncludeDate = 0x8,

        /// <summary>
        /// Identifies a report card that lets the user choose the language
        /// </summary>
        AcceptsChooseLanguage = 0x20
    }
}
