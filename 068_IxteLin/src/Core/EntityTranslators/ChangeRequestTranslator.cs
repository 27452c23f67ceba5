/*
 * Turns a change request business object from the Documents namespace into the flat ChangeRequest
 * data contract by copying each property across one to one. Only ResponseDateTime is transformed
 * on the way, through NullDateHelper; every other value is assigned as it stands.
 */
using IxteLin.Contracts.Data;
using BObjects = OblaVo.Bacchus.BusinessObjects.Documents;
using IxteLin.Core.Utils;
using IxteLin.Core.Utils.ManagedLists;

namespace IxteLin.Core.EntityTranslators
{
  /// <summary>
  /// Holds no state, so its single static method can be called without creating an instance.
  /// </summary>
  public class ChangeRequestTranslator
  {
    /// <summary>
    /// Builds a new contract on each call from the properties of bo; a null bo throws
    /// NullReferenceException at the first property read. Apart from ResponseDateTime, empty or
    /// missing values in bo pass straight through to the contract unchanged.
    /// </summary>
    public static IxteLin.Contracts.Data.ChangeRequest ObjectToContract(BObjects.ChangeRequest bo)
    {
      // Convert all of the data
      return new ChangeRequest()
      {
        CreatedByPersonID = bo.CreatedByPersonID,
        Details = bo.Details,
        DocumentID = bo.DocumentID,
        DocumentNumber = bo.DocumentNumber,
        DocumentTitle = bo.DocumentTitle,
        DocumentTypeDescription = bo.DocumentTypeDescription,
        FriendlyName = bo.FriendlyName,
        ID = bo.ID,
        ImplementedInRevisionID = bo.ImplementedInRevisionID,
        ImplementedInRevisionReference = bo.ImplementedInRevisionReference,
        ImplementedInStatusID = bo.ImplementedInStatusID,
        ImplementedInStatusName = bo.ImplementedInStatusName,
        Number = bo.Number,
        OwnerPersonID = bo.OwnerPersonID,
        OwnerPersonName = bo.OwnerPersonName,
        RaisedAgainstRevisionID = bo.RaisedAgainstRevisionID,
        RaisedAgainstRevisionReference = bo.RaisedAgainstRevisionReference,
        RaisedByPersonID = bo.RaisedByPersonID,
        RaisedByPersonName = bo.RaisedByPersonName,
        RaisedDate = bo.RaisedDate,
        RaisedDateTime = bo.RaisedDateTime,
        ResponseComment = bo.ResponseComment,
        ResponseDateTime = NullDateHelper.DateTimeToNullableDateTime(bo.ResponseDateTime),
        SeverityID = bo.SeverityID,
        SeverityName = bo.SeverityName,
        StatusID = bo.StatusID,
        StatusName = bo.StatusName,
        TargetDate = bo.TargetDate,
        TargetDateTime = bo.TargetDateTime,
      };
    }
  }
}
