namespace IxteLin.Contracts.Data
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Parameters used to select a list of standard event templates
  /// </summary>
  [DataContract(Namespace = "http://www.qualitysuite.example/IxteLin/v1.2/")]
  public class StandardEventTemplateQuery
  {
    /// <summary>
    /// The title of the standard event template
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string Title;
  }

}
