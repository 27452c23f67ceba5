namespace IxteLin.Contracts.Data
{
  using System;
  using System.Runtime.Serialization;
  
  /// <summary>
  /// An Change Request for a document.
  /// </summary>
  [DataContract(Namespace = "http://www.qualitysuite.example/IxteLin/v1.2/")]
  public class ChangeRequest
  {
    /// <summary>
    /// Identifier of the document for which this change request is made.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int DocumentID;

    /// <summary>
    /// Identifier of the person who raised the change request.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int RaisedByPersonID;

    /// <summary>
    /// The name of the person who raised the change request.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string RaisedByPersonName;

    /// <summary>
    /// Identifier of the person responsible for making the change.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int OwnerPersonID;

    /// <summary>
    /// The name of the person who is responsible for making the change.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string OwnerPersonName;

    /// <summary>
    /// Identifier of the document revision in which the change was implemented.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int ImplementedInRevisionID;

    /// <summary>
    /// The reference of the document revision in which the change was implemented.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string ImplementedInRevisionReference;

    /// <summary>
    /// The status identifier of the change.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int ImplementedInStatusID;

    /// <summary>
    /// The status description of the document implementation.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string ImplementedInStatusName;

    /// <summary>
    /// Identifier of the document revision against which the change was raised.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int RaisedAgainstRevisionID;

    /// <summary>
    /// The reference number of the document revision against which the change was raised.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string RaisedAgainstRevisionReference;

    /// <summary>
    /// The change request reference.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string Number;

    /// <summary>
    /// Detailed description of the change.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string Details;

    /// <summary>
    /// The status identifier of the change.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int StatusID;

    /// <summary>
    /// The status description of the change.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string StatusName;

    /// <summary>
    /// The change request raised date (human readable).
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string RaisedDate;

    /// <summary>
    /// The change request raised date
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public DateTime RaisedDateTime;

    /// <summary>
    /// The target changed date (human readable).
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string TargetDate;

    /// <summary>
    /// The target changed date
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public DateTime TargetDateTime;

    /// <summary>
    /// The change request response comment.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string ResponseComment;

    /// <summary>
    /// The severity identifier of the change.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int SeverityID;

    /// <summary>
    /// The severity description of the change.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string SeverityName;

    /// <summary>
    /// The ID of the person who created the change request.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int CreatedByPersonID;

    /// <summary>
    /// The document reference.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string DocumentNumber;

    /// <summary>
    /// The document title
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string DocumentTitle;

    /// <summary>
    /// The type description of the document.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string DocumentTypeDescription;

    /// <summary>
    /// The friendly name of the object
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string FriendlyName;

    /// <summary>
    /// Identifier of the change request. Because EmitDefaultValue is false, an ID of 0 is left out
    /// of the message entirely, so a receiver sees no ID element rather than a zero; a record that
    /// has not been saved yet travels without one.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public int ID;

    /// <summary>
    /// The response date of the change request.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public DateTime? ResponseDateTime;
  }
}
