namespace IxteLin.Contracts.Data
{
  using System;
  using System.Runtime.Serialization;

  /// <summary>
  /// An loaded items to be reviewed or approved by the current logged in user.
  /// </summary>
  [DataContract(Namespace = "http://www.qualitysuite.example/IxteLin/v1.2/")]
  public class DocumentWorkload
  {
    /// <summary>
    /// Type of workload
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public DocumentWorkloadType WorkloadType;

    /// <summary>
    /// The document workload friendly name.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string FriendlyName;

    /// <summary>
    /// The document workload description.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string Description;

    /// <summary>
    /// Number of documents.
    /// </summary>
    [DataMember]
    public int Count;

    /// <summary>
    /// Flag indicating if signature is required on the any action of this workload type.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public bool SignatureRequired;

  }
}
