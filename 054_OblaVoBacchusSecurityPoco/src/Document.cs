/*
 * Carries a document's creator and type as integer IDs, plus lists of its notes, reviews,
 * revisions and departments.
 */
using System.Collections.Generic;

namespace OblaVo.Bacchus.Security.Poco
{
    public class Document : SecurityPoco, ISecurableRecord
    {
        public int CreatedByPersonID { get; set; }

        public int DocumentTypeID { get; set; }

        /// <summary>
        /// These lists are public fields with no initializer, so each stays null until a caller
        /// assigns it.
        /// </summary>
        public List<DocumentNote> Notes;
        public List<DocumentReview> Reviews;
        public List<DocumentRevision> Revisions;
        public List<DocumentDepartment> DocumentDepartments;
    }
}
