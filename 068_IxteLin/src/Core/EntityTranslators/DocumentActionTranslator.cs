/*
 * Builds a contract document action from a business document action in one object initializer. The
 * completion and target dates go through NullDateHelper.DateTimeToNullableDateTime, and every
 * other field, including IDs, names and the revision ID, is copied unchanged.
 */
using System.Web;
using OblaVo.Bacchus.BusinessObjects.Documents;

namespace IxteLin.Core.EntityTranslators
{
    public class DocumentActionTranslator
    {
        public static IxteLin.Contracts.Data.DocumentAction ObjectToContract(DocumentAction bo)
        {
            return new Contracts.Data.DocumentAction()
                {
                    CompletedDateTime = IxteLin.Core.Utils.NullDateHelper.DateTimeToNullableDateTime(bo.CompletedDateTime),
                    CreatedByPersonID = bo.CreatedByPersonID,
                    CreatedByPersonName = bo.CreatedByPersonName,
                    Details = bo.Details,
                    ID = bo.ID,
                    Number = bo.Number,
                    OwnerPersonID = bo.OwnerPersonID,
                    OwnerPersonName = bo.OwnerPersonName,
                    Response = bo.Response,
                    RevisionID = bo.RevisionID,
                    TargetDateTime = IxteLin.Core.Utils.NullDateHelper.DateTimeToNullableDateTime(bo.TargetDateTime)
                };
        }
    }
}
