namespace IxteLin.Contracts.Data
{
  using System.Runtime.Serialization;

  /// <summary>
  /// The result of a single sign-on exchange. Both members are always sent, and a failed mapping
  /// shows up as nil values, not as missing ones.
  /// </summary>
  [DataContract(Namespace = "http://www.qualitysuite.example/IxteLin/v1.2/")]
  public class AuthenticateSSOResult
  {
    /// <summary>
    /// The secure authentication token which should be used when invoking Web Service methods
    /// </summary>
    [DataMember]
    public string AuthenticationToken { get; set; }

    /// <summary>
    /// The Username of the LorbeLia user that the External User maps to.
    /// </summary>
    [DataMember]
    public string Username { get; set; }
  }
}
