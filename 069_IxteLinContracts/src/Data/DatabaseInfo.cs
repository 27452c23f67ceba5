/*
 * Describes one database by its name and the authentication type it uses; both properties are
 * always serialized.
 */
namespace IxteLin.Contracts.Data
{
  using System.Runtime.Serialization;
  using System.ServiceModel;
  using IxteLin.Contracts.Data;

  [DataContract(Namespace = "http://www.qualitysuite.example/IxteLin/v1.2/")]
  public class DatabaseInfo
  {
    [DataMember]
    public string Name { get; set; }

    [DataMember]
    public AuthenticationType AuthenticationType { get; set; }
  }
}
