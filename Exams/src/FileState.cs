using System;

namespace Exams
{
    /// <summary>
    /// Where a document comes from: the file it was read from or saved to, and the file's creation data
    /// </summary>
    internal class FileState
    {
        public FileState()
        {
        }

        /// <summary>
        /// The state of a document read from the file at the given path
        /// </summary>
        public FileState(string filePath, string creator, DateTime created, int saveCount)
        {
            FilePath = filePath;
            Creator = creator;
            CreationDate = created;
            SaveCount = saveCount;
            IsFromFile = true;
        }

        public string FilePath { get; set; }

        public bool IsFromFile { get; set; }

        public string FileId { get; set; }

        public DateTime CreationDate { get; set; }

        public string Creator { get; set; }

        public int SaveCount { get; set; }
    }
}
