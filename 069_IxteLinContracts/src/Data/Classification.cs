namespace IxteLin.Contracts.Data
{
  using System.Runtime.Serialization;
  using System.ServiceModel;

  /// <summary>
  /// A LorbeLia classification.
  /// </summary>
  [DataContract(Namespace = "http://www.qualitysuite.example/IxteLin/v1.2/")]
  public class Classification
  {
    /// <summary>
    /// The name of the LorbeLia classification list.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string ListName;

    /// <summary>
    /// The name of the classification level.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string DisplayValue;

    /// <summary>
    /// The hierarchical path of names down to this classification.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string ClassificationPath;
  }
}
