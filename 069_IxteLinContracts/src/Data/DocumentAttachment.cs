namespace IxteLin.Contracts.Data
{
  using System.Runtime.Serialization;
  using System.ServiceModel;

  /// <summary>
  /// A LorbeLia document attachment.
  /// </summary>
  [DataContract(Namespace = "http://www.qualitysuite.example/IxteLin/v1.2/")]
  public class DocumentAttachment
  {
    /// <summary>
    /// Identifier of the document attachment.
    /// </summary>
    [DataMember]
    public int ID;

    /// <summary>
    /// The name of the attachment.
    /// </summary>
    [DataMember]
    public string Name;

    /// <summary>
    /// The storage type of the attachment.
    /// </summary>
    [DataMember]
    public AttachmentStorageType StorageType;

    /// <summary>
    /// Collection of attachment items belinging to this document attachment.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public DocumentAttachmentItem[] Items;
  }
}
