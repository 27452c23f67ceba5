namespace IxteLin.Contracts.Data
{
  using System.Runtime.Serialization;
  using System.ServiceModel;

  /// <summary>
  /// A custom item in a reference list.
  /// </summary>
  [DataContract(Namespace = "http://www.qualitysuite.example/IxteLin/v1.2/")]
  public class CustomReferenceListItem : ManagedListItem
  {
    /// <summary>
    /// Collection of the Custom Field data, was custom data can be attached
    /// </summary>
    [DataMember]
    public ReferenceListItemCustomField[] CustomFields;

    /// <summary>
    /// The Display column to use for this item
    /// </summary>
    [DataMember]
    public string DisplayColumn;
  }
}
