namespace IxteLin.Contracts.Data
{
  using System;
  using System.Runtime.Serialization;
  using System.ServiceModel;

  /// <summary>
  /// An action for a document.
  /// </summary>
  [DataContract(Namespace = "http://www.qualitysuite.example/IxteLin/v1.2/")]
  public class DocumentAction
  {
    /// <summary>
    /// Identifier of the document action.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int ID;

    /// <summary>
    /// Identifier of the document revision for which this action was created.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int RevisionID;

    /// <summary>
    /// Identifier of the person who created the action.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int CreatedByPersonID;

    /// <summary>
    /// The name of the person who created the action.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string CreatedByPersonName;

    /// <summary>
    /// The action reference number.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int Number;

    /// <summary>
    /// Identifier of the person responsible for completing the action.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int OwnerPersonID;

    /// <summary>
    /// The name of the person responsible for completing the action.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string OwnerPersonName;

    /// <summary>
    /// Detailed description of the action.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string Details;

    /// <summary>
    /// The actioned target date.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public DateTime? TargetDateTime;

    /// <summary>
    /// The response comment.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string Response;

    /// <summary>
    /// The completed date of the action.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public DateTime? CompletedDateTime;
  }
}
