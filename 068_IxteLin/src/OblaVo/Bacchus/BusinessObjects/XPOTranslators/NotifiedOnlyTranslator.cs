/*
 * Builds a NotifiedOnly contract from its persisted counterpart, aliasing the two types of the
 * same name. A missing creator or person becomes -1, while Revision must be present.
 */
using OblaVo.Bacchus.BusinessObjects.XPO.Documents;
using OblaVo.Bacchus.Xpo.Common;
using IxteLin.Contracts.Data;
using IxteLin.Core.EntityTranslators;
using XpoNotifiedOnly = OblaVo.Bacchus.BusinessObjects.XPO.Documents.NotifiedOnly;
using NotifiedOnly = IxteLin.Contracts.Data.NotifiedOnly;

namespace OblaVo.Bacchus.BusinessObjects.XPOTranslators
{
    public class NotifiedOnlyTranslator
    {
        public static NotifiedOnly ObjectToContract(XpoNotifiedOnly xpoCopyHolder)
        {
            // No stored flag is read: IsNotified is true exactly when NotifiedDateTime has a
            // value. That nullable time is copied as it is, alongside its string form.
            var contract  = new NotifiedOnly
            {
                CreatedByPersonID = xpoCopyHolder.CreatedByPerson != null ? xpoCopyHolder.CreatedByPerson.ID : -1,
                ID = xpoCopyHolder.ID,
                IsNotified = xpoCopyHolder.NotifiedDateTime.HasValue,
                NotifiedDate = xpoCopyHolder.NotifiedDateTime.ToSmartDateCompatibleString(),
                NotifiedDateTime = xpoCopyHolder.NotifiedDateTime,
                PersonDepartmentOrganisation = xpoCopyHolder.PersonDepartmentOrganisation,
                PersonID = xpoCopyHolder.Person != null ? xpoCopyHolder.Person.ID : -1,
                PersonName = xpoCopyHolder.PersonName,
                RevisionID = xpoCopyHolder.Revision.ID
            };
          
            return contract;
        }
    }
}
