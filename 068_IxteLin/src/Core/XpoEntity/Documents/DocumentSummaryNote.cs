/*
 * Maps DocumentNote rows to their DocumentSummary and keeps each note's creation time in the
 * DateCreated column. RevisionSummary.LastNoteAddedDateTime takes the latest of these times across
 * the notes of a revision's document.
 */
using System;
using DevExpress.Xpo;

namespace IxteLin.Core.XpoEntity.Documents
{
    [Persistent("DocumentNote")]
    public class DocumentSummaryNote : DocumentBaseObject
    {
        public DocumentSummaryNote(Session session) : base(session) { }

        private DocumentSummary _fDocument;
        [Association("DocumentSummaryNoteReferencesDocumentSummary")]
        [Persistent("DocumentID")]
        public DocumentSummary Document { get { return _fDocument; } set { SetPropertyValue<DocumentSummary>("Document", ref _fDocument, value); } }

        private DateTime? _fDateTimeCreated;
        [Persistent("DateCreated")]
        public DateTime? DateTimeCreated { get { return _fDateTimeCreated; } set { SetPropertyValue<DateTime?>("DateTimeCreated", ref _fDateTimeCreated, value); } }
    }
}
