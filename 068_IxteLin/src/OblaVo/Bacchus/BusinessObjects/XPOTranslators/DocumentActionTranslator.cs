/*
 * Builds a DocumentAction contract from a persisted document action in one expression. A missing
 * creator or owner becomes -1, and the completed and target times are copied unchanged, with no
 * string forms.
 */
using OblaVo.Bacchus.BusinessObjects.XPO.Documents;
using IxteLin.Contracts.Data;
using XpoDocumentAction = OblaVo.Bacchus.BusinessObjects.XPO.Documents.DocumentAction;
using DocumentAction = IxteLin.Contracts.Data.DocumentAction;

namespace OblaVo.Bacchus.BusinessObjects.XPOTranslators
{
    public class DocumentActionTranslator
    {
        public static DocumentAction ObjectToContract(XpoDocumentAction action)
        {
            // Revision is dereferenced without a check, so an action must belong to a revision.
            return new DocumentAction
                {
                    CompletedDateTime = action.CompletedDateTime,
                    CreatedByPersonID = action.CreatedByPerson != null ? action.CreatedByPerson.ID : -1,
                    CreatedByPersonName = action.CreatedByPersonName,
                    Details = action.Details,
                    ID = action.ID,
                    Number = action.Number,
                    OwnerPersonID = action.OwnerPerson != null ? action.OwnerPerson.ID : -1,
                    OwnerPersonName = action.OwnerPersonName,
                    Response = action.Response,
                    RevisionID = action.Revision.ID,
                    TargetDateTime = action.TargetDateTime
                };
        }
    }
}
