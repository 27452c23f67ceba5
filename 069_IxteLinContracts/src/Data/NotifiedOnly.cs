namespace IxteLin.Contracts.Data
{
  using System;
  using System.Runtime.Serialization;

  /// <summary>
  /// An Only for Notified Only.
  /// </summary>
  [DataContract(Namespace = "http://www.qualitysuite.example/IxteLin/v1.2/")]
  public class NotifiedOnly
  {
    /// <summary>
    /// Identifier of the document revision for which this notification is made.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int RevisionID;

    /// <summary>
    /// Identifier of the person who was notified for the document.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int PersonID;

    /// <summary>
    /// The name of the person who was notified for the document.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string PersonName;

    /// <summary>
    /// The name of the person's department or organisation who was notified for the document.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string PersonDepartmentOrganisation;

    /// <summary>
    /// The Notified date (human readable).
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string NotifiedDate;

    /// <summary>
    /// The Notified date
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public DateTime? NotifiedDateTime;

    /// <summary>
    /// The flag which tells if the person is notified for the document.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public bool IsNotified;

    /// <summary>
    /// The ID of the person who created the notified only note.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int CreatedByPersonID;

    /// <summary>
    /// The friendly name of the object.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string FriendlyName;

    /// <summary>
    /// Identifier of the notification record; a value of 0 is left out of the message.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int ID;
  }
}
