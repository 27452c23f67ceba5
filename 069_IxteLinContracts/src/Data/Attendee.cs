namespace IxteLin.Contracts.Data
{
  using System.Runtime.Serialization;
  using System.ServiceModel;

  /// <summary>
  /// An attendee of a training event
  /// </summary>
  [DataContract(Namespace = "http://www.qualitysuite.example/IxteLin/v1.2/")]
  public class Attendee
  {
    /// <summary>
    /// The training event to which this attendee is associated.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int TrainingEventID;

    /// <summary>
    /// The name of the attendee.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string PersonName;

    /// <summary>
    /// The name of the attendee's department or organisation.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string DepartmentOrganisationName;

    /// <summary>
    /// A note pertaining to this attendee of the training event.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string Note;

    /// <summary>
    /// Identifier of the attendee record. A value of 0 is not sent because EmitDefaultValue is
    /// false.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int ID;
  }
}
