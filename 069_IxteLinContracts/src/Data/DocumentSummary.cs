/*
 * A lighter view of a document revision than Document, with identifying fields, status, key dates,
 * draft flags and a default attachment item but none of the related collections. Nullable members
 * omit null yet still send 0 or false, and the non-nullable members behave differently, as noted
 * below.
 */
namespace IxteLin.Contracts.Data
{
   using System;
   using System.ServiceModel;
   using System.Runtime.Serialization;

   /// <summary>
   /// Summary information for a document revision.
   /// </summary>
   [DataContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
   public class DocumentSummary
   {
      [DataMember(EmitDefaultValue = false)]
      public bool? DocumentDeleted;

      [DataMember(EmitDefaultValue = false)]
      public string Number;

      [DataMember(EmitDefaultValue = false)]
      public string DocumentTypeDescription;

      [DataMember(EmitDefaultValue = false)]
      public LorbeLiaDataType<string> RevisionReference;

      /// <summary>
      /// RevisionID is nullable here but a plain int on Document.
      /// </summary>
      [DataMember(EmitDefaultValue = false)]
      public int? RevisionID;

      [DataMember(EmitDefaultValue = false)]
      public string Title;

      [DataMember(EmitDefaultValue = false)]
      public DocumentStatusType? Status;

      [DataMember(EmitDefaultValue = false)]
      public string StatusName;

      [DataMember(EmitDefaultValue = false)]
      public DateTime? ReviewDateTime;

      [DataMember(EmitDefaultValue = false)]
      public DateTime? ActiveDateTime;

      [DataMember(EmitDefaultValue = false)]
      public DateTime? ImplementByDateTime;

      [DataMember(EmitDefaultValue = false)]
      public DateTime? SubmissionDateTime;

      [DataMember(EmitDefaultValue = false)]
      public bool? HasDraftRevision;

      [DataMember(EmitDefaultValue = false)]
      public bool? HasDraftApprovedRevision;

      [DataMember(EmitDefaultValue = false)]
      public DocumentAttachmentItem DefaultDocumentAttachmentItem;

      /// <summary>
      /// DefaultAttachmentStorageType and HasAttachedFiles lack EmitDefaultValue = false, so they
      /// are always written, including the enum's default value and false.
      /// </summary>
      [DataMember]
      public AttachmentStorageType DefaultAttachmentStorageType;

      [DataMember]
      public bool HasAttachedFiles;

      [DataMember(EmitDefaultValue = false)]
      public string FriendlyName;

      [DataMember(EmitDefaultValue = false)]
      public int? ID;

      [DataMember(EmitDefaultValue = false)]
      public DateTime? LastNoteAddedDate;

      /// <summary>
      /// CanView is a plain bool with EmitDefaultValue = false, so false is omitted and a receiver
      /// reads a missing CanView as false.
      /// </summary>
      [DataMember(EmitDefaultValue = false)]
      public bool CanView;
   }
}
