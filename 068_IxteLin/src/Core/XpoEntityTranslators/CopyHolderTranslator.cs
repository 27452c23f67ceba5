/*
 * Converts a document copy holder into the CopyHolder contract, carrying its acknowledgement and
 * notification state alongside person and copy-type details. CopyType, CreatedByPerson and
 * Revision are dereferenced directly and must be present, while the person and acknowledger come
 * in as already-flattened ids and names.
 */
using IxteLin.Contracts.Data;

namespace IxteLin.Core.XpoEntityTranslators
{
	public class CopyHolderTranslator
	{
		public static CopyHolder ObjectToContract(XpoEntity.Documents.CopyHolder xpoCopyHolder)
		{
			CopyHolder contract = new CopyHolder
			{
                AcknowledgedByPersonID = xpoCopyHolder.AcknowledgedByPersonID,
                AcknowledgedByPersonName = xpoCopyHolder.AcknowledgedByPersonName,
                AcknowledgedDate = xpoCopyHolder.AcknowledgedDate,
                CanAcknowledge = xpoCopyHolder.CanAcknowledge,
                Comment = xpoCopyHolder.Comment,
                CopyNumber = xpoCopyHolder.CopyNumber,
                CopyTypeID = xpoCopyHolder.CopyType.ID,
                CopyTypeName = xpoCopyHolder.CopyTypeName,
                CreatedByPersonID = xpoCopyHolder.CreatedByPerson.ID,
                FriendlyName = xpoCopyHolder.FriendlyName,
                HasAcknowledged = xpoCopyHolder.HasAcknowledged,
				ID = xpoCopyHolder.ID,
				IsNotified = xpoCopyHolder.IsNotified,
				NotifiedDate = xpoCopyHolder.NotifiedDate,
				PersonDepartmentOrganisation = xpoCopyHolder.PersonDepartmentOrganisation,
				PersonID = xpoCopyHolder.PersonID,
				PersonName = xpoCopyHolder.PersonName,
                RevisionID = xpoCopyHolder.Revision.ID
			};

            // Both source times are nullable. Each is transferred only when set, so an
            // unacknowledged or not-yet-notified copy leaves the matching contract time at its
            // starting value.
            if (xpoCopyHolder.AcknowledgedDateTime != null)
            {
                contract.AcknowledgedDateTime = xpoCopyHolder.AcknowledgedDateTime.Value;
            }

            if (xpoCopyHolder.NotifiedDateTime != null)
            {
                contract.NotifiedDateTime = xpoCopyHolder.NotifiedDateTime.Value;
            }

			return contract;
		}
	}
}
