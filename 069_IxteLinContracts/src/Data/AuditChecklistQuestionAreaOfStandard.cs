/*
 * Carries one area of a standard for an audit checklist question as a serializable data contract.
 */
namespace IxteLin.Contracts.Data
{
  using System.Runtime.Serialization;
  using System.ServiceModel;
  using IxteLin.Contracts.Data;
  
  [DataContract(Namespace = "http://www.qualitysuite.example/IxteLin/v1.2/")]
  public class AuditChecklistQuestionAreaOfStandard
  {
    /// <summary>
    /// Always serialized, even when zero.
    /// </summary>
    [DataMember]
    public int AreaOfStandardID;

    [DataMember]
    public string StandardName;

    [DataMember]
    public string StandardDescription;
  }
}
