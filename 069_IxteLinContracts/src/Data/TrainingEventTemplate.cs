/*
 * Summarises a training event template by ID, title and a renewable flag, all always serialized.
 */
namespace IxteLin.Contracts.Data
{
  using System.Runtime.Serialization;
  using System.ServiceModel;
  using IxteLin.Contracts.Data;
  
  [DataContract(Namespace = "http://www.qualitysuite.example/IxteLin/v1.2/")]
  public class TrainingEventTemplate
  {
    [DataMember]
    public int ID;

    [DataMember]
    public string Title;

    [DataMember]
    public bool IsRenewable;
  }
}
