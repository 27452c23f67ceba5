/*
 * Copies a persisted copy holder into the CopyHolder contract, with aliases separating the two
 * types of the same name. A missing acknowledger, copy type, creator or person becomes -1.
 * Acknowledged and notified dates are sent as strings and, only when set, as DateTime values
 * assigned after construction.
 */
using OblaVo.Bacchus.BusinessObjects.XPO.Documents;
using OblaVo.Bacchus.Xpo.Common;
using IxteLin.Contracts.Data;
using IxteLin.Core.EntityTranslators;
using XpoCopyHolder = OblaVo.Bacchus.BusinessObjects.XPO.Documents.CopyHolder;
using CopyHolder = IxteLin.Contracts.Data.CopyHolder;

namespace OblaVo.Bacchus.BusinessObjects.XPOTranslators
{
    public class CopyHolderTranslator
    {
        public static CopyHolder ObjectToContract(XpoCopyHolder copyHolder)
        {
            // Names such as AcknowledgedByPersonName and PersonName come from the holder's own
            // properties, not from the person references. Revision must be present because its ID
            // is read unchecked.
            var contract = new CopyHolder
                {
                    AcknowledgedByPersonID = copyHolder.AcknowledgedByPerson != null ? copyHolder.AcknowledgedByPerson.ID : -1,
                    AcknowledgedByPersonName = copyHolder.AcknowledgedByPersonName,
                    AcknowledgedDate = copyHolder.AcknowledgedDate.ToSmartDateCompatibleString(),
                    CanAcknowledge = copyHolder.CanAcknowledge,
                    Comment = copyHolder.Comment,
                    CopyNumber = copyHolder.CopyNumber,
                    CopyTypeID = copyHolder.CopyType != null ? copyHolder.CopyType.ID : -1,
                    CopyTypeName = copyHolder.CopyTypeName,
                    CreatedByPersonID = copyHolder.CreatedByPerson != null ? copyHolder.CreatedByPerson.ID : -1,
                    FriendlyName = copyHolder.FriendlyName, 
                    HasAcknowledged = copyHolder.HasAcknowledged,
                    ID = copyHolder.ID,
                    IsNotified = copyHolder.IsNotified,
                    NotifiedDate = copyHolder.NotifiedDate.ToSmartDateCompatibleString(),
                    PersonDepartmentOrganisation = copyHolder.PersonDepartmentOrganisation,
                    PersonID = copyHolder.Person != null ? copyHolder.Person.ID : -1,
                    PersonName = copyHolder.PersonName,
                    RevisionID = copyHolder.Revision.ID
                };
            // Without these guards, reading Value on a null time would throw; skipping the
            // assignment leaves the contract default.
            if (copyHolder.AcknowledgedDateTime.HasValue)
            {
                contract.AcknowledgedDateTime = copyHolder.AcknowledgedDateTime.Value;
            }
            if (copyHolder.NotifiedDateTime.HasValue)
            {
                contract.NotifiedDateTime = copyHolder.NotifiedDateTime.Value;
            }
            return contract;
        }
    }
}
