/*
 * Copies a DocumentNote business object into the contract Note, field for field. ParentID is taken
 * from the owning Document, so the note must have a Document set.
 */
using System;
using IxteLin.Core.XpoEntity.Documents;
using DocumentNote = IxteLin.Contracts.Data.Note;

namespace IxteLin.Core.XpoEntityTranslators
{
    internal class NoteTranslator
    {
        internal static DocumentNote ObjectToContract(IxteLin.Core.XpoEntity.Documents.DocumentNote from)
        {
            var to = new DocumentNote
            {
                ID = from.ID,
                CreatedByPersonName = from.CreatedByPersonName,
                DateCreated = (DateTime?)from.DateTimeCreated,
                NoteText =  from.NoteText,
                NoteSubject = from.NoteSubject,
                ParentID = from.Document.ID
            };
            return to;
        }
    }
}
