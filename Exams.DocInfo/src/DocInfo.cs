/*
 * Holds metadata for one document and keeps a single static current instance that callers read
 * through Current and replace through SetCurrent.
 */
using System;

namespace Exams
{
    public class DocInfo
    {
        public static DocInfo Current { get; private set; }

        public int Version { get; }
        public string Id { get; set; }
        public bool IsSaved { get; }
        public string FilePath { get; set; }
        public bool IsMultilingual { get; set; }
        public string Locales { get; set; }

        /// <summary>
        /// Current stays null until this runs, and passing null clears it again.
        /// </summary>
        public static void SetCurrent(DocInfo docInfo)
        {
            Current = docInfo;
        }
    }
}
