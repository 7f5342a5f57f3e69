/*
 * Keeps at most one note per item in the document, keyed by the item's Uid, and reports additions
 * and removals through Modified.
 */
using Exams.Data;
using System.Collections.Generic;
using System.Linq;

namespace Exams.Services
{
    partial class NoteService : DocumentServiceBase
    {
         Document _doc;

        public NoteService (Document document) : base(document.Id)
        {
            _doc = document;
        }

        public void Add (IIdentifiable item, Data.Note note)
        {
            // Dictionary.Add throws ArgumentException when the item already has a note, so
            // replacing a note takes Clear before Add.
            _doc.Notes.Add(item.Uid, note);
            Modified?.Invoke(this, NoteServiceModificationAction.NoteAdded, note);
        }

        public void Remove (Data.Note note)
        {
            // The dictionary is keyed by the Uid of the note's item, its TargetId.
            if (_doc.Notes.ContainsKey(note.TargetId))
            {
                _doc.Notes.Remove(note.TargetId);
                Modified?.Invoke(this, NoteServiceModificationAction.NoteRemoved, note);
            }
        }

        public bool HasNote (IIdentifiable item)
        {
            return _doc.Notes.ContainsKey(item.Uid);
        }

        public IEnumerable<Data.Note> GetNotes ()
        {
            return _doc.Notes.Select(x => x.Value);
        }

        internal Data.Note GetNote (IIdentifiable item)
        {
            if (_doc.Notes.ContainsKey(item.Uid)) return _doc.Notes[item.Uid];
            return null;
        }

        public event NoteModificationEventHandler Modified;

        internal bool Any()
        {
            return _doc.Notes.Any();
        }

        public void Clear(IIdentifiable item)
        {
            if (HasNote(item))
            {
                _doc.Notes.Remove(item.Uid);
                // Removal by item raises NoteRemoved with a null note.
                Modified?.Invoke(this, NoteServiceModificationAction.NoteRemoved, null);
            }
        }
        
        public void Edit(Data.Note note, string text)
        {
            // Changes the text in place and raises no Modified event.
            note.Text = text;
        }
    }

    



}
