namespace IxteLin.Contracts.Data
{
  using System;
  using System.Runtime.Serialization;
  using System.ServiceModel;

  /// <summary>
  /// A training event.
  /// </summary>
  [DataContract(Namespace = "http://www.qualitysuite.example/IxteLin/v1.2/")]
  public class TrainingEvent
  {
    /// <summary>
    /// Identifier of the training event; a value of 0 is not sent, so a new event travels without
    /// an ID.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int ID;

    /// <summary>
    /// The title of the training event.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string TrainingEventTitle;

    /// <summary>
    /// The completed date of the training event.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public DateTime? CompletedDate;

    /// <summary>
    /// The scheduled date of the training event.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public DateTime? ScheduledDate;

    /// <summary>
    /// Has no initializer, so it is null until assigned, and a null array is not sent. A receiver
    /// must treat a missing element and an empty list as two different cases.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public Attendee[] Attendees;

    /// <summary>
    /// Identifier of the course to which this attendee register belongs.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int EventTemplateID;

    /// <summary>
    /// Starts empty so a caller can read its Length straight away; a null value drops the element
    /// from the message.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public BrokenRule[] BrokenRules = new BrokenRule[0];
  }
}
