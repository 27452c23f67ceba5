/*
 * Copies a document action into its contract, reading the creator, owner and revision ids from
 * related objects, so each must be loaded. Completed and target times pass straight through
 * unchanged.
 */
using IxteLin.Contracts.Data;

namespace IxteLin.Core.XpoEntityTranslators
{
    public class DocumentActionTranslator
    {
        public static DocumentAction ObjectToContract(XpoEntity.Documents.DocumentAction xpoDocAction)
        {
            var contract = new DocumentAction
            {
				CompletedDateTime = xpoDocAction.CompletedDateTime,
				CreatedByPersonID = xpoDocAction.CreatedByPerson.ID,
				CreatedByPersonName = xpoDocAction.CreatedByPersonName,
				Details = xpoDocAction.Details,
                ID = xpoDocAction.ID,
				Number = xpoDocAction.Number,
				OwnerPersonID = xpoDocAction.OwnerPerson.ID,
				OwnerPersonName = xpoDocAction.OwnerPersonName,
				Response = xpoDocAction.Response,
				RevisionID = xpoDocAction.Revision.ID,
				TargetDateTime = xpoDocAction.TargetDateTime
            };

            return contract;
        }
    }
}
