/*
 * Data contract, serialized as Review, for one review of a document: the revision it applies to
 * (held as a string), a nullable review date, the reviewer, the outcome and a comment.
 */
using System;
using System.Runtime.Serialization;

namespace LorbeLiaRestService.CoreServices.DataContracts.Documents
{
    [DataContract(Name="Review")]
    public class DocumentReviewContract
    {
        [DataMember]
        public string RevisionID { get; set; }

        [DataMember]
        public DateTime? ReviewedOn { get; set; }

        [DataMember]
        public string PerformedBy { get; set; }

        [DataMember]
        public string Outcome { get; set; }

        [DataMember]
        public string Comment { get; set; }
    }
}
