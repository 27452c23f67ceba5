namespace IxteLin.Contracts.Data
{
  using System.Runtime.Serialization;
  using System.ServiceModel;

  /// <summary>
  /// Passowrd change request to be sent to LorbeLia server.
  /// </summary>
  [DataContract(Namespace = "http://www.qualitysuite.example/IxteLin/v1.2/")]
  public class PasswordChangeRequest
  {
    /// <summary>
    /// User name of the user whose password needs to be changed
    /// </summary>
    [DataMember]
    public string UserName { get; set; }

    /// <summary>
    /// Current password of user who is requesting for password change. 
    /// Can only be empty for users authenticated with EXTERNAL authenitcation type.
    /// </summary>
    [DataMember]
    public string OldPassword { get; set; }

    /// <summary>
    /// New password of user who is requesting for password change
    /// </summary>
    [DataMember]
    public string NewPassword { get; set; }

    /// <summary>
    /// Name of the database on which to perfrom the chage password operation.
    /// </summary>
    [DataMember]
    public string DatabaseAlias { get; set; }
  }
}
