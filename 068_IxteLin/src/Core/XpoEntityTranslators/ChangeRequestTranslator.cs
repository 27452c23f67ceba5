/*
 * Flattens a change request into the ChangeRequest contract in one initializer. Ids come from the
 * related creator, document, raised-against revision, severity and status objects, so all five
 * must be loaded and non-null or the mapping throws. The title comes from the revision the request
 * was raised against, not from the document. Implemented-in values are read from already-flattened
 * properties, so a request not yet implemented can still be mapped.
 */
using IxteLin.Contracts.Data;

namespace IxteLin.Core.XpoEntityTranslators
{
    public class ChangeRequestTranslator
    {
        public static ChangeRequest ObjectToContract(XpoEntity.Documents.ChangeRequest xpoChangeRequest)
        {
            var contract = new ChangeRequest
            {
                CreatedByPersonID = xpoChangeRequest.CreatedByPerson.ID,
                Details = xpoChangeRequest.Details,
                DocumentID = xpoChangeRequest.Document.ID,
                DocumentNumber = xpoChangeRequest.Document.Number,
                DocumentTitle = xpoChangeRequest.RaisedAgainstRevisionTitle,
                DocumentTypeDescription = xpoChangeRequest.DocumentTypeDescription,
                FriendlyName = xpoChangeRequest.FriendlyName,
                ID = xpoChangeRequest.ID,
                ImplementedInRevisionID = xpoChangeRequest.ImplementedInRevisionID,
                ImplementedInRevisionReference = xpoChangeRequest.ImplementedInRevisionReference,
                ImplementedInStatusID = xpoChangeRequest.ImplementedInRevisionStatusID,
                ImplementedInStatusName = xpoChangeRequest.ImplementedInRevisionStatusName,
                Number = xpoChangeRequest.Number,
                OwnerPersonID = xpoChangeRequest.OwnerPersonID,
                OwnerPersonName = xpoChangeRequest.OwnerPersonName,
                RaisedAgainstRevisionID = xpoChangeRequest.RaisedAgainstRevision.ID,
                RaisedAgainstRevisionReference = xpoChangeRequest.RaisedAgainstRevisionReference,
                RaisedByPersonID = xpoChangeRequest.RaisedByPersonID,
                RaisedByPersonName = xpoChangeRequest.RaisedByPersonName,
                RaisedDate = xpoChangeRequest.RaisedDate,
                ResponseComment = xpoChangeRequest.ResponseComment,
                ResponseDateTime = xpoChangeRequest.ResponseDateTime,
                SeverityID = xpoChangeRequest.Severity.ID,
                SeverityName = xpoChangeRequest.SeverityName,
                StatusID = xpoChangeRequest.Status.ID,
                StatusName = xpoChangeRequest.StatusName,
                TargetDate = xpoChangeRequest.TargetDate
            };

            // RaisedDate and TargetDate above are copied unconditionally. The nullable times are
            // copied only when present, otherwise the contract keeps its own starting value.
            if (xpoChangeRequest.RaisedDateTime != null)
            {
                contract.RaisedDateTime = xpoChangeRequest.RaisedDateTime.Value;
            }

            // Target time is optional, so a request without a target leaves the contract's
            // TargetDateTime unchanged.
            if (xpoChangeRequest.TargetDateTime != null)
            {
                contract.TargetDateTime = xpoChangeRequest.TargetDateTime.Value;
            }
            return contract;
        }
    }
}
