/*
 * Describes one file within a document attachment, tying it to a revision and giving its name,
 * paths, size, modification time and kind.
 */
namespace IxteLin.Contracts.Data
{
  using System;
  using System.Runtime.Serialization;
  using System.ServiceModel;
  using IxteLin.Contracts.Data;
  
  [DataContract(Namespace = "http://www.qualitysuite.example/IxteLin/v1.2/")]
  public class DocumentAttachmentItem
  {
    [DataMember(EmitDefaultValue = false)]
    public int ID;

    [DataMember(EmitDefaultValue = false)]
    public int RevisionID;

    [DataMember(EmitDefaultValue = false)]
    public string DisplayFileName;

    [DataMember(EmitDefaultValue = false)]
    public string AbsolutePath;

    [DataMember(EmitDefaultValue = false)]
    public string RelativePath;

    /// <summary>
    /// A long, so sizes beyond the int range fit; a zero size is left out of the message.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public long FileSize;

    [DataMember(EmitDefaultValue = false)]
    public DateTime ModifiedDate;

    [DataMember(EmitDefaultValue = false)]
    public bool IsIndex;

    /// <summary>
    /// The only member here that is always emitted, even at its default value.
    /// </summary>
    [DataMember]
    public AttachmentItemType AttachmentType;
  }
}
