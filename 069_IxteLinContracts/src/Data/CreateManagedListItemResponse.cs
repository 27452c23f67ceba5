/*
 * Reports the result of creating a managed list item: its stored values plus any broken rules.
 */
namespace IxteLin.Contracts.Data
{
  using System.Runtime.Serialization;
  using System.ServiceModel;
  using IxteLin.Contracts.Data;
  
  [DataContract(Namespace = "http://www.qualitysuite.example/IxteLin/v1.2/")]
  public class CreateManagedListItemResponse
  {
    [DataMember]
    public int ID;

    [DataMember(EmitDefaultValue = false)]
    public int ParentID;

    [DataMember]
    public string Name;

    [DataMember(EmitDefaultValue = false)]
    public string FullPath;

    [DataMember(EmitDefaultValue = false)]
    public bool IsArchived;

    /// <summary>
    /// Starts empty rather than null, so an empty array is sent; with EmitDefaultValue false, a
    /// null value is left out of the message.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public BrokenRule[] BrokenRules = new BrokenRule[0];
  }
}
