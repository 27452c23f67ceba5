/*
 * Carries one document revision across the service boundary together with its related collections:
 * actions, change requests, copy holders, reviews, notes, related processes, departments and
 * standards, approvers, approval notes and broken rules. It is a field-only data contract with no
 * behaviour. Most scalar members are nullable, and with EmitDefaultValue = false a null member is
 * left out of the message while an explicit 0 or false is still written, so a receiver can tell an
 * unset member from a deliberate 0 or false.
 */
namespace IxteLin.Contracts.Data
{
   using System;
   using System.ServiceModel;
   using System.Runtime.Serialization;
    
    /// <summary>
    /// The document data contract maps to a revision. This should not be confused with the document itself. A document contains many different revisions.
    /// </summary>
    [DataContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
    public class Document 
    {
        #region Serialized
        [DataMember(EmitDefaultValue = false)]
        public bool? DocumentDeleted;

        [DataMember(EmitDefaultValue = false)]
        public bool? DoCheckIn;

        /// <summary>
        /// DocumentID and the ID field further down are independent members, and no code here keeps
        /// them equal or related.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? DocumentID;

        [DataMember(EmitDefaultValue = false)]
        public string Number;

        [DataMember(EmitDefaultValue = false)]
        public int? DocumentTypeID;

        [DataMember(EmitDefaultValue = false)]
        public string DocumentTypeDescription;

        /// <summary>
        /// Nothing here requires PersonTrainingEventRenewBy to be set when this flag is true; each
        /// member is serialized on its own.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool? RenewPeronTrainingEvents;

        [DataMember(EmitDefaultValue = false)]
        public DateTime? PersonTrainingEventRenewBy;

        /// <summary>
        /// Each user-defined slot carries an ID and a description as separate members, and slot
        /// five holds a person ID and a person name instead.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? UserDefinedField1ID;

        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField1Description;

        [DataMember(EmitDefaultValue = false)]
        public int? UserDefinedField2ID;

        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField2Description;

        [DataMember(EmitDefaultValue = false)]
        public int? UserDefinedField3ID;

        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField3Description;

        [DataMember(EmitDefaultValue = false)]
        public int? UserDefinedField4ID;

        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField4Description;

        [DataMember(EmitDefaultValue = false)]
        public int? UserDefinedField5PersonID;

        [DataMember(EmitDefaultValue = false)]
        public string UserDefinedField5PersonName;

        /// <summary>
        /// Owner and author each travel as an ID plus a display name; the name is a separate string
        /// and is not looked up from the ID here.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? OwnerPersonID;

        [DataMember(EmitDefaultValue = false)]
        public string OwnerPersonName;

        [DataMember(EmitDefaultValue = false)]
        public int? AuthorPersonID;

        [DataMember(EmitDefaultValue = false)]
        public string AuthorPersonName;

        /// <summary>
        /// RevisionReference is a LorbeLiaDataType wrapper rather than a plain string, and a null
        /// wrapper is left out.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public LorbeLiaDataType<string> RevisionReference;

        [DataMember(EmitDefaultValue = false)]
        public string Title;

        /// <summary>
        /// Status is a nullable enum, so an omitted status and the enum's zero value stay
        /// distinguishable, and StatusName is a separate string.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DocumentStatusType? Status;

        [DataMember(EmitDefaultValue = false)]
        public string StatusName;

        [DataMember(EmitDefaultValue = false)]
        public DateTime? ReviewDateTime;

        [DataMember(EmitDefaultValue = false)]
        public DateTime? ActiveDateTime;

        [DataMember(EmitDefaultValue = false)]
        public string ChangeDetails;

        [DataMember(EmitDefaultValue = false)]
        public DateTime? ImplementByDateTime;

        [DataMember(EmitDefaultValue = false)]
        public string Keywords;

        [DataMember(EmitDefaultValue = false)]
        public DateTime? SubmissionDateTime;

        [DataMember(EmitDefaultValue = false)]
        public bool? IsOnlyVisibleToAuthor;

        /// <summary>
        /// CreatedByPersonID is wrapped in LorbeLiaDataType, unlike the plain int IDs elsewhere in
        /// this contract.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public LorbeLiaDataType<int> CreatedByPersonID;

        /// <summary>
        /// DocumentAttachment is a single object, while AttachmentName, ChangeAttachmentName and
        /// HasAttachedFiles are separate members that this class does not derive from it.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DocumentAttachment DocumentAttachment;

        [DataMember(EmitDefaultValue = false)]
        public string AttachmentName;

        [DataMember(EmitDefaultValue = false)]
        public string ChangeAttachmentName;

        [DataMember(EmitDefaultValue = false)]
        public bool? HasAttachedFiles;

        [DataMember(EmitDefaultValue = false)]
        public int? AffectedDocumentID;

        /// <summary>
        /// A null collection is omitted from the message, but an empty array is non-null and is
        /// still written as an empty element.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DocumentAction[] DocumentActionsCollection;

        [DataMember(EmitDefaultValue = false)]
        public ChangeRequest[] ChangeRequestsCollection;

        [DataMember(EmitDefaultValue = false)]
        public CopyHolder[] CopyHoldersCollection;

        [DataMember(EmitDefaultValue = false)]
        public NotifiedOnly[] NotifiedOnlyCollection;

        [DataMember(EmitDefaultValue = false)]
        public DocumentReview[] DocumentReviewsCollection;

        [DataMember(EmitDefaultValue = false)]
        public Note[] DocumentNotesCollection;

        /// <summary>
        /// Related documents, and revisions further down, are sent as bare ID arrays rather than as
        /// nested objects.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int[] DocumentRelatedDocumentsIDs;

        [DataMember(EmitDefaultValue = false)]
        public Process[] DocumentRelatedProcessesCollection;

        [DataMember(EmitDefaultValue = false)]
        public Department[] DocumentRelatedDepartmentsCollection;

        [DataMember(EmitDefaultValue = false)]
        public DocumentStandard[] DocumentRelatedStandardsCollection;

        [DataMember(EmitDefaultValue = false)]
        public int[] RevisionIDs;

        [DataMember(EmitDefaultValue = false)]
        public bool? CanDistribute;

        [DataMember(EmitDefaultValue = false)]
        public bool? CanAcknowledgeReceipt;

        [DataMember(EmitDefaultValue = false)]
        public int? LastCycleStatusID;

        [DataMember(EmitDefaultValue = false)]
        public bool? CanRespond;

        /// <summary>
        /// The count fields are stored values, not computed from the matching arrays, so
        /// ApproversCount can differ from Approvers.Length or be present while Approvers is null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? ApproversCount;

        [DataMember(EmitDefaultValue = false)]
        public int? ApproverNotesCount;

        [DataMember(EmitDefaultValue = false)]
        public int? CopyHoldersCount;

        [DataMember(EmitDefaultValue = false)]
        public int? ReviewsCount;

        [DataMember(EmitDefaultValue = false)]
        public int? ChangeRequestsCount;

        /// <summary>
        /// Each draft flag has a separate text member, and the bool? and the string are serialized
        /// independently.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool? HasDraftRevision;

        [DataMember(EmitDefaultValue = false)]
        public string HasDraftText;

        [DataMember(EmitDefaultValue = false)]
        public bool? HasDraftApprovedRevision;

        [DataMember(EmitDefaultValue = false)]
        public string HasDraftApprovedText;

        [DataMember(EmitDefaultValue = false)]
        public bool? IsCheckedOut;

        [DataMember(EmitDefaultValue = false)]
        public string FriendlyName;

        /// <summary>
        /// DocumentRelatedDepartmentID is a string, unlike the other ID members.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string DocumentRelatedDepartmentID;

        [DataMember(EmitDefaultValue = false)]
        public int? ID;

        [DataMember(EmitDefaultValue = false)]
        public BrokenRule[] BrokenRulesCollection;

        [DataMember(EmitDefaultValue = false)]
        public Approver[] Approvers;

        [DataMember(EmitDefaultValue = false)]
        public ApprovalNote[] ApprovalNotes;

        [DataMember(EmitDefaultValue = false)]
        public string Version;

        /// <summary>
        /// RevisionID is a non-nullable int, so a 0 is omitted on the wire and reads back as 0, and
        /// it cannot mark an unset value the way the nullable members can.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int RevisionID;

        /// <summary>
        /// DateCreated is nullable, so a missing creation date arrives as null rather than
        /// DateTime.MinValue.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DateTime? DateCreated;
        #endregion
    }
}
