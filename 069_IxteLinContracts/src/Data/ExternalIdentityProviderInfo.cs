/*
 * Describes an external identity provider by name, authentication type, authority URL, client ID
 * and authentication service operation; every property is always serialized.
 */
namespace IxteLin.Contracts.Data
{
  using System.Runtime.Serialization;
  using System.ServiceModel;
  using IxteLin.Contracts.Data;
  
  [DataContract(Namespace = "http://www.qualitysuite.example/IxteLin/v1.2/")]
  public class ExternalIdentityProviderInfo
  {
    [DataMember]
    public string Name { get; set; }

    [DataMember]
    public AuthenticationType AuthenticationType { get; set; }

    [DataMember]
    public string AuthorityURL { get; set; }

    [DataMember]
    public string ClientID { get; set; }

    [DataMember]
    public string AuthenticationServiceOperation { get; set; }
  }
}
