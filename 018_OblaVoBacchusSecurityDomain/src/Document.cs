/*
 * Maps a document row and links it to its notes, reviews and revisions through one-to-many
 * associations, whose other ends are the Document references on DocumentNote, DocumentReview and
 * DocumentRevision. Departments are reached through xDocumentDepartment link rows.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Security.Domain
{
    public class Document : XPLiteObject
    {
        /// <summary>
        /// Key() does not autogenerate, so the ID comes from the stored row or must be set before a
        /// new document is saved.
        /// </summary>
        [Key()]
        public int ID { get; set; }

        public int CreatedByPersonID { get; set; }
        
        public int DocumentTypeID { get; set; }

        [Association]
        public XPCollection<DocumentNote> Notes
        {
            get { return GetCollection<DocumentNote>("Notes"); }
        }

        [Association]
        public XPCollection<DocumentReview> Reviews
        {
            get { return GetCollection<DocumentReview>("Reviews"); }
        }

        [Association]
        public XPCollection<DocumentRevision> Revisions
        {
            get { return GetCollection<DocumentRevision>("Revisions"); }
        }
        
        /// <summary>
        /// The named association is matched by the Document member inside DocumentDepartmentKey, so
        /// this collection holds link rows keyed by this document.
        /// </summary>
        [Association("RelatedDepartmentsDocuments")]
        public XPCollection<DocumentDepartment> DocumentDepartments
        {
            get { return GetCollection<DocumentDepartment>("DocumentDepartments"); }
        }

        public Document(Session session)
            : base(session) { }

    }
}
