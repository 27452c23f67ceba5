namespace IxteLin.Contracts.Data
{
  using System;
  using System.Runtime.Serialization;
  using System.ServiceModel;

  /// <summary>
  /// A document folder.
  /// </summary>
  [DataContract(Namespace = "http://www.qualitysuite.example/IxteLin/v1.2/")]
  public class DocumentFolder
  {
    /// <summary>
    /// Identifier of the folder.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public Nullable<int> ID;

    /// <summary>
    /// The name of the person who created the folder.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string CreatedByPersonName;

    /// <summary>
    /// The last modified date.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string LastModifiedDate;

    /// <summary>
    /// The register view type of the folder.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public Nullable<int> RegisterViewType;

    /// <summary>
    /// The name of the folder.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string Name;

    /// <summary>
    /// A short message about the status of the folder.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string Comment;

    /// <summary>
    /// The identifier of the folder category.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public Nullable<int> FolderCategoryID;

    /// <summary>
    /// The name of the folder category
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string FolderCategoryName;

    /// <summary>
    /// The current status of the folder.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public Nullable<FolderStatus> FolderStatus;

    /// <summary>
    /// The folder type.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public Nullable<FolderType> FolderType;

    /// <summary>
    /// The date the folder was created.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string DateCreated;
  }
}
