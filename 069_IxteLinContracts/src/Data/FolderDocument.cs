namespace IxteLin.Contracts.Data
{
  using System;
  using System.Runtime.Serialization;
  using System.ServiceModel;

  /// <summary>
  /// A document held within a folder.
  /// </summary>
  [DataContract(Namespace = "http://www.qualitysuite.example/IxteLin/v1.2/")]
  public class FolderDocument
  {
    /// <summary>
    /// Identifier of the document.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public Nullable<int> DocumentID;

    /// <summary>
    /// The reference number of the document.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string Number;

    /// <summary>
    /// Identifier of the document type of the document.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public Nullable<int> DocumentTypeID;

    /// <summary>
    /// The document type description.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string DocumentTypeDescription;

    /// <summary>
    /// The name of the owner of the document.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string OwnerPersonName;

    /// <summary>
    /// The name of the author of the document.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string AuthorPersonName;

    /// <summary>
    /// The revision reference of the document.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public LorbeLiaDataType<string> RevisionReference;

    /// <summary>
    /// The document title.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string Title;

    /// <summary>
    /// The document status.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public Nullable<DocumentStatusType> Status;

    /// <summary>
    /// The review date.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public Nullable<DateTime> ReviewDateTime;

    /// <summary>
    /// The active date of the document.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public Nullable<DateTime> ActiveDateTime;
    /// <summary>
    /// Detailed information of the changes made.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string ChangeDetails;

    /// <summary>
    /// The document keywords.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string Keywords;

    /// <summary>
    /// Identifier of the document.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public Nullable<int> ID;

    /// <summary>
    /// Identifier of the document revision.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public Nullable<int> RevisionID;

    /// <summary>
    /// Collection of Notes belonging to the document.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public Note[] DocumentNotesCollection;

    /// <summary>
    /// Collection of the related documents.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int[] RelatedDocumentsIDs;

    /// <summary>
    /// Collection of the associated folders.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public DocumentFolder[] AssociatedFolders;
  }
}
