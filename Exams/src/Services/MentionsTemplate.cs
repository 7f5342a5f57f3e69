using Exams.Rating;
using System.Linq;

namespace Exams.Services
{
    /// <summary>
    /// Identifies how the sender has been modified
    /// </summary>
    enum MentionAction
    {
        /// <summary>
        /// Identifies that this mentions template has just been added
        /// </summary>
        Added,

        /// <summary>
        /// Identifies that the sender has been made the default mentions template
        /// </summary>
        DefaultChanged,

        /// <summary>
        /// Identifies that the sender has been removed from the set of mentions templates
        /// </summary>
        Removed,

        /// <summary>
        /// Identifies that the sender has been renamed in memory
        /// </summary>
        Renamed,

        /// <summary>
        /// Identifies that the sender has been copied to the machine
        /// </summary>
        CopiedToDevice,

        /// <summary>
        /// Identifies that the sender has been copied to file
        /// </summary>
        CopiedToFile
    }

    /// <summary>
    /// Represents a delegate to listen to the added events
    /// </summary>
    /// <param name="action"></param>
    /// <param name="sender"></param>
    internal delegate void MentionsTemplateModificationHandler(MentionAction action, RatingTemplate sender);
}
