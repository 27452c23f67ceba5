/*
 * Maps a persisted change request onto the ChangeRequest contract of the same name, using aliases
 * to tell the two apart. A missing creator, owner, raiser, severity, status or revision reference
 * becomes -1. The implementing revision's status name falls back to an empty string. Raised and
 * target dates go out as strings from ToSmartDateCompatibleString. They are also set as DateTime
 * values after construction, but only when the source has a value.
 */
using OblaVo.Bacchus.BusinessObjects.XPO.Documents;
using OblaVo.Bacchus.Xpo.Common;
using IxteLin.Contracts.Data;
using IxteLin.Core.EntityTranslators;
using XpoChangeRequest = OblaVo.Bacchus.BusinessObjects.XPO.Documents.ChangeRequest;
using ChangeRequest = IxteLin.Contracts.Data.ChangeRequest;

namespace OblaVo.Bacchus.BusinessObjects.XPOTranslators
{
    public class ChangeRequestTranslator
    {
        public static ChangeRequest ObjectToContract(XpoChangeRequest changeRequest)
        {
            // Document must be present, since its ID and Number are read without a check. The
            // title comes from the revision the request was raised against. Status ID and name
            // come from the implementing revision, so a request not yet implemented reports -1 and
            // an empty name. ResponseDateTime is assigned directly, unlike the raised and target
            // times below.
            var contract = new ChangeRequest
                {
                    CreatedByPersonID =
                        changeRequest.CreatedByPerson != null ? changeRequest.CreatedByPerson.ID : -1,
                    Details = changeRequest.Details,
                    DocumentID = changeRequest.Document.ID,
                    DocumentNumber = changeRequest.Document.Number, 
                    DocumentTitle = changeRequest.RaisedAgainstRevisionTitle,
                    DocumentTypeDescription = changeRequest.DocumentTypeDescription,
                    FriendlyName = changeRequest.FriendlyName,
                    ID = changeRequest.ID,
                    ImplementedInRevisionID =
                        changeRequest.ImplementedInRevision != null ? changeRequest.ImplementedInRevision.ID : -1,
                    ImplementedInRevisionReference = changeRequest.ImplementedInRevisionReference,
                    ImplementedInStatusID = changeRequest.ImplementedInRevision != null ? changeRequest.ImplementedInRevision.StatusID : -1,
                    ImplementedInStatusName = changeRequest.ImplementedInRevision != null ? changeRequest.ImplementedInRevision.StatusName : string.Empty,
                    Number = changeRequest.Number,
                    OwnerPersonID = changeRequest.OwnerPerson != null ? changeRequest.OwnerPerson.ID : -1,
                    OwnerPersonName = changeRequest.OwnerPersonName,
                    RaisedAgainstRevisionID =
                        changeRequest.RaisedAgainstRevision != null ? changeRequest.RaisedAgainstRevision.ID : -1,
                    RaisedAgainstRevisionReference = changeRequest.RaisedAgainstRevisionReference,
                    RaisedByPersonID = changeRequest.RaisedByPerson != null ? changeRequest.RaisedByPerson.ID : -1,
                    RaisedByPersonName = changeRequest.RaisedByPersonName,
                    RaisedDate = changeRequest.RaisedDateTime.ToSmartDateCompatibleString(),
                    ResponseComment = changeRequest.ResponseComment, 
                    ResponseDateTime = changeRequest.ResponseDateTime,
                    SeverityID = changeRequest.Severity != null ? changeRequest.Severity.ID : -1,
                    SeverityName = changeRequest.SeverityName,
                    StatusID = changeRequest.Status != null ? changeRequest.Status.ID : -1,
                    StatusName = changeRequest.StatusName,
                    TargetDate = changeRequest.TargetDateTime.ToSmartDateCompatibleString() 
                };
            // This guard means a null time is never read through Value, which would throw; the
            // contract then keeps its default.
            if (changeRequest.RaisedDateTime.HasValue)
            {
                contract.RaisedDateTime = changeRequest.RaisedDateTime.Value;
            }
            // Same guard for the target time; TargetDate above still gets its string form either
            // way.
            if (changeRequest.TargetDateTime.HasValue)
            {
                contract.TargetDateTime = changeRequest.TargetDateTime.Value;
            }
            return contract;
        }
    }
}
