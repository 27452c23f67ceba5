/*
 * Identifies a direct report of a person by ID and full name; members holding default values are
 * left out of the message.
 */
namespace IxteLin.Contracts.Data
{
  using System.Runtime.Serialization;
  using System.ServiceModel;
  using IxteLin.Contracts.Data;
  
  [DataContract(Namespace = "http://www.qualitysuite.example/IxteLin/v1.2/")]
  public class PersonDirectReport
  {
    [DataMember(EmitDefaultValue = false)]
    public int ID;

    [DataMember(EmitDefaultValue = false)]
    public string FullName;
  }
}
