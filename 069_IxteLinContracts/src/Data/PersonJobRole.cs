namespace IxteLin.Contracts.Data
{
  using System.Runtime.Serialization;
  using System.ServiceModel;

  /// <summary>
  /// The job role of a person.
  /// </summary>
  [DataContract(Namespace = "http://www.qualitysuite.example/IxteLin/v1.2/")]
  public class PersonJobRole
  {
    /// <summary>
    /// The job title of the person.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string Title;
  }

}
