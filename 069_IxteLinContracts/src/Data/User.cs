/*
 * Describes a person record with login name, job, department and contact details, licence type and
 * two flags; every member is always serialized, defaults included.
 */
namespace IxteLin.Contracts.Data
{
  using System.Runtime.Serialization;
  using System.ServiceModel;
  using IxteLin.Contracts.Data;

  [DataContract(Namespace = "http://www.qualitysuite.example/IxteLin/v1.2/")]
  public class User
  {
    [DataMember]
    public int ID;

    [DataMember]
    public string FullName;

    [DataMember]
    public string UserName;

    [DataMember]
    public string JobTitle;

    [DataMember]
    public string Department;

    [DataMember]
    public string Email;

    [DataMember]
    public string Number;

    [DataMember]
    public bool IsUser;

    [DataMember]
    public bool IsArchived;

    /// <summary>
    /// Carried as plain text, not as an enum.
    /// </summary>
    [DataMember]
    public string LicenceType;
  }
}
