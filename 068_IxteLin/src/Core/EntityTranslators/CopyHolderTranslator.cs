using OblaVo.Bacchus.BusinessObjects.Documents;
using IxteLin.Core.Utils;
using Contract = IxteLin.Contracts.Data;

namespace IxteLin.Core.EntityTranslators
{
    /// <summary>
    /// Maps a document's copy holder to its contract, copying fields one for one.
    /// </summary>
    public class CopyHolderTranslator
    {
        /// <summary>
        /// bo must not be null. Every value passes through as the business object holds it, with no
        /// date conversion. A field added to the contract stays at its default until it is copied
        /// here.
        /// </summary>
        public static Contract.CopyHolder ObjectToContract(CopyHolder bo)
        {
            return new Contract.CopyHolder
            {
                AcknowledgedByPersonID = bo.AcknowledgedByPersonID,
                AcknowledgedByPersonName = bo.AcknowledgedByPersonName,
                AcknowledgedDate = bo.AcknowledgedDate,
                AcknowledgedDateTime = bo.AcknowledgedDateTime,
                CanAcknowledge = bo.CanAcknowledge,
                Comment = bo.Comment,
                CopyNumber = bo.CopyNumber,
                CopyTypeID = bo.CopyTypeID,
                CopyTypeName = bo.CopyTypeName,
                CreatedByPersonID = bo.CreatedByPersonID,
                FriendlyName = bo.FriendlyName,
                HasAcknowledged = bo.HasAcknowledged,
                ID = bo.ID,
                IsNotified = bo.IsNotified,
                NotifiedDate = bo.NotifiedDate,
                NotifiedDateTime = bo.NotifiedDateTime,
                PersonDepartmentOrganisation = bo.PersonDepartmentOrganisation,
                PersonID = bo.PersonID,
                PersonName = bo.PersonName,
                RevisionID = bo.RevisionID
            };
        }
    }
}
