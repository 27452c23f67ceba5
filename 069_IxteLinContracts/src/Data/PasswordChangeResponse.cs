namespace IxteLin.Contracts.Data
{
  using System.Runtime.Serialization;
  using System.ServiceModel;

  /// <summary>
  /// Response to PasswordChangeRequest
  /// </summary>
  [DataContract(Namespace = "http://www.qualitysuite.example/IxteLin/v1.2/")]
  public class PasswordChangeResponse
  {
    /// <summary>
    /// Indicates if password request has been accepted and password has been changed.
    /// </summary>
    [DataMember]
    public bool Success { get; set; }

    /// <summary>
    /// Available if  <see cref="Success"/> is false , indicates the reason why password change failed.
    /// </summary>
    [DataMember]
    public string ErrorMessage { get; set; }
  }
}
