/*
 * Stores a note against a Document, with a short subject, unbounded text, the time it was created
 * and the Person who created it. Every setter goes through SetPropertyValue, so XPO marks the
 * object as modified and raises change notifications. CreatedByPersonName is not stored; it is
 * computed from the linked Person.
 */
using System;
using DevExpress.Xpo;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
	public class DocumentNote : DocumentBaseObject
	{
        private string _fNoteSubject;
        private string _fNoteText;
        private Document _fDocument;
		/// <summary>
		/// XPO pairs this reference with the collection that has the same association name, and
		/// stores the foreign key in the DocumentID column.
		/// </summary>
		[Association("DocumentNoteReferencesDocument"), Persistent(@"DocumentID")]
        public Document Document
		{
            get { return _fDocument; }
            set { SetPropertyValue("Document", ref _fDocument, value); }
        }
        
		[Size(200)]
        public string NoteSubject
		{
            get { return _fNoteSubject; }
            set { SetPropertyValue("NoteSubject", ref _fNoteSubject, value); }
        }
        
		[Size(SizeAttribute.Unlimited)]
        public string NoteText
		{
            get { return _fNoteText; }
            set { SetPropertyValue("NoteText", ref _fNoteText, value); }
        }
        
        private DateTime? _fDateTimeCreated;
        [Persistent(@"DateCreated")]
        public DateTime? DateTimeCreated
        {
            get { return _fDateTimeCreated; }
            set { SetPropertyValue("DateTimeCreated", ref _fDateTimeCreated, value); }
        }
        
        private Person _fCreatedByPerson;
        [Association("DocumentNoteReferencesPerson"), Persistent(@"CreatedByPersonID")]
        public Person CreatedByPerson
        {
            get { return _fCreatedByPerson; }
            set { SetPropertyValue("CreatedByPerson", ref _fCreatedByPerson, value); }
        }
        
        /// <summary>
        /// Returns null when no creator is linked, so the expression never reads FullName from a
        /// missing Person.
        /// </summary>
        [PersistentAlias("Iif(CreatedByPerson is null, null, CreatedByPerson.FullName)")]
        public string CreatedByPersonName
        {
            get { return (string)(EvaluateAlias("CreatedByPersonName")); }
        }
        
        public DocumentNote(Session session)
            : base(session)
        {
        }
	}
}
