/*
 * Builds a document with an empty notes dictionary, adds a student's note through NoteService,
 * removes it, and checks both that the student no longer has a note and that the removal event
 * carried that same note.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using Exams.Data;
using Exams.Services;
using Xunit;

namespace Exams.Tests.Sheets
{
    /// <summary>
    /// A student's note, as the notes pane adds and removes it.
    /// </summary>
    public class NoteServiceTests
    {
        [Fact]
        public void RemovingANote_TakesItFromItsItem()
        {
            // Creates the document without running any constructor, so its Notes store must be set
            // by hand below.
            var document = (Document)FormatterServices.GetUninitializedObject(typeof(Document));
            // Sets the backing field of the auto-property Notes to an empty dictionary for the
            // service to store notes in.
            typeof(Document).GetField("<Notes>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(document, new Dictionary<string, Note>());
            var service = new NoteService(document);
            var student = new Student("A");
            var note = Note.Create(student, "Absent on Monday");
            object removed = null;
            // Keeps the item only from the NoteRemoved event, so an add event cannot fill it.
            service.Modified += (s, action, item) => { if (action == NoteService.NoteServiceModificationAction.NoteRemoved) removed = item; };
            service.Add(student, note);

            service.Remove(note);

            Assert.False(service.HasNote(student));
            Assert.Same(note, removed);
        }
    }
}
