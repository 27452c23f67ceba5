/*
 * Wraps one licence feature type value as a serializable data contract whose single property is
 * always emitted.
 */
namespace IxteLin.Contracts.Data
{
  using System.Runtime.Serialization;
  using System.ServiceModel;
  using IxteLin.Contracts.Data;
  
  [DataContract(Namespace = "http://www.qualitysuite.example/IxteLin/v1.2/")]
  public class LicenceFeature
  {
    [DataMember]
    public LicenceFeatureType Feature { get; set; }
  }
}
