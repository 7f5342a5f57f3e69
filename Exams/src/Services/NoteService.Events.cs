using System.Linq;

namespace Exams.Services
{
    partial class NoteService
    {
        /// <summary>
        /// Represents an event triggered when a new keep note is added after
        /// an operation that could have affected the list of keep notes
        /// </summary>
        /// <param name="service">the service throwing the event</param>
        /// <param name="action">the kind of action that was trowned</param>
        /// <param name="item">the note affected by the operation</param>
        internal delegate void NoteModificationEventHandler(NoteService service, NoteServiceModificationAction action, object item);

        /// <summary>
        /// Represents the kind of operations that could happen on the note service
        /// </summary>
        internal enum NoteServiceModificationAction
        {
            /// <summary>
            /// Represents an action of adding a new note to the note service
            /// </summary>
            NoteAdded,

            /// <summary>
            /// Represent an action of removing a note from the notes service
            /// can happen when the new notes are constantly added except the service
            /// is still some free space
            /// </summary>
            NoteRemoved
        }
    }
}
