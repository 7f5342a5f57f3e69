/*
 * Carries the outcome of loading a file: its path, a success flag and a failure reason, plus the
 * loaded Document on success. It also turns a failure reason into a user message taken from the
 * resources.
 */
namespace Exams.Serialization
{
    public class DeserializationResult
    {
        public DeserializationResult(string location, bool isSuccess, FailReasons failReason)
        {
            Location = location;
            IsSuccess = isSuccess;
            FailReason = failReason;
        }

        public string Location { get; set; }

        public bool IsSuccess { get; set; }

        public FailReasons FailReason { get; set; }

        internal Document Document { get; set; }
        /// <summary>
        /// Returns null for a successful result and for NoReason, which falls to the default
        /// branch; each other reason maps to its own resource string.
        /// </summary>
        public string GetMessage()
        {
            if (IsSuccess)
                return null;

            switch (FailReason)
            {
                case FailReasons.EmptyFile:
                    return Properties.Resources.Message_EmptyFile;
                case FailReasons.InvalidFile:
                    return Properties.Resources.Message_InvalidFile;
                case FailReasons.IncompatibleVersion:
                    return Properties.Resources.Message_FileVersionError;
                case FailReasons.Unknown:
                    return Properties.Resources.Message_FileUnknownError;
                default:
                    return null;
            }
        }

        public enum FailReasons
        {
            EmptyFile,
            InvalidFile,
            IncompatibleVersion,
            Unknown,
            NoReason
        }
    }
}
