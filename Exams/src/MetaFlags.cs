using System;

namespace Exams
{
    /// <summary>
    /// Represents the base enumeration of the elements used to configure the behavior of the document
    /// when it comes to attribute the document
    /// </summary>
    [Flags]
    public enum MetaFlags
    {
        /// <summary>
        /// Identifies a value that is the absence of any flags
        /// </summary>
        None = 0,

        /// <summary>
        /// Represents a document that is encrypted
        /// </summary>
        IsEncrypted = 0x1,

        /// <summary>
        /// Represnts that file is in a final state and cannot be dirty
        /// </summary>
        IsFinal = 0x2,

        /// <summary>
        /// Represents a document whose last changes have not been saved
        /// </summary>
        IsUnsaved = 0x4,

        /// <summary>
        /// Indentifies a document that is set up so that it can accept bilingual
        /// documents with implicit and explicit support also acceptions having both languages
        /// used as target for possible arguments
        /// </summary>
        IsBilingual = 0x8
    }
}
