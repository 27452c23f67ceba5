/*
 * Data contract, serialized as Document, that flattens one document revision into a single wire
 * shape for the REST API. Identifiers travel beside readable text: type, owner, author and each
 * user-defined field carry both an ID and a description or name, so a client needs no further
 * lookups. The first four user-defined fields pair plain IDs with descriptions, while the fifth
 * pairs a person ID with a name. Nested contracts carry the copy holders, review history, latest
 * approval cycle, related departments and attachments. These arrays and objects are plain
 * references, so any of them is null unless filled. DocumentType and DocumentTypeID are public
 * fields rather than properties, and DataContractSerializer serializes them the same way.
 */
using LorbeLiaRestService.CoreServices.Helpers;
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace LorbeLiaRestService.CoreServices.DataContracts.Documents
{
    [DataContract(Name="Document")]
    public class DocumentContract
    {
        [DataMember]
        public string DocumentType; //denormalised from DocumentTypeID for easy viewing in REST API

        [DataMember]
        public int DocumentTypeID;

        [DataMember]
        public int DocumentID { get; set; }

        [DataMember]
        public int RevisionID { get; set; }

        [DataMember]
        public string DocumentNumber { get; set; }

        [DataMember]
        public string RevisionNumber { get; set; }

        [DataMember]
        public string DocumentStatus { get; set; }

        [DataMember]
        public string Owner { get; set; }

        [DataMember]
        public int OwnerID { get; set; }

        /// <summary>
        /// AuthorID is nullable while OwnerID is not, so a document can be serialized without an
        /// author ID but always carries an owner ID.
        /// </summary>
        [DataMember]
        public int? AuthorID { get; set; }

        [DataMember]
        public string Author { get; set; }

        [DataMember]
        public string Keywords { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public DateTime? ReviewDate { get; set; }

        [DataMember]
        public int UserDefinedField1ID { get; set; }

        [DataMember]
        public string UserDefinedField1Description { get; set; }

        [DataMember]
        public int UserDefinedField2ID { get; set; }

        [DataMember]
        public string UserDefinedField2Description { get; set; }

        [DataMember]
        public int UserDefinedField3ID { get; set; }

        [DataMember]
        public string UserDefinedField3Description { get; set; }

        [DataMember]
        public int UserDefinedField4ID { get; set; }

        [DataMember]
        public string UserDefinedField4Description { get; set; }

        [DataMember]
        public int UserDefinedField5PersonID { get; set; }

        [DataMember]
        public string UserDefinedField5PersonName { get; set; }

        [DataMember(Name="CopyHolders")]
        public DocumentCopyHolderContract[] CopyHolders { get; set; }

        [DataMember(Name = "Reviews")]
        public DocumentReviewContract[] Reviews { get; set; }

        [DataMember(Name="LastApprovalCycle")]
        public ApprovalCycleContract LastApprovalCycle { get; set; }

        [DataMember(Name="RelatedItems")]
        public DocumentRelatedItemsContract RelatedItems { get; set; }

        [DataMember(Name="Attachments")]
        public AttachmentContract[] Attachments { get; set; }
    }
}
