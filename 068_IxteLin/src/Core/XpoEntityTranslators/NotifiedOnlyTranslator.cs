/*
 * Copies one XPO NotifiedOnly into the contract NotifiedOnly record, turning the creator, person
 * and revision references into their ids and setting IsNotified from whether NotifiedDateTime is
 * null.
 */
using IxteLin.Contracts.Data;

namespace IxteLin.Core.XpoEntityTranslators
{
    public class NotifiedOnlyTranslator
    {
        public static NotifiedOnly ObjectToContract(XpoEntity.Documents.NotifiedOnly xpoCopyHolder)
        {
            // CreatedByPerson, Person and Revision are dereferenced directly, so each must be
            // non-null or a NullReferenceException is thrown before the record is returned.
            NotifiedOnly lRecord = new NotifiedOnly()
            {
                CreatedByPersonID = xpoCopyHolder.CreatedByPerson.ID,
                ID = xpoCopyHolder.ID,
                IsNotified = (xpoCopyHolder.NotifiedDateTime != null),
                NotifiedDate = xpoCopyHolder.NotifiedDate,
                NotifiedDateTime = xpoCopyHolder.NotifiedDateTime,
                PersonDepartmentOrganisation = xpoCopyHolder.PersonDepartmentOrganisation,
                PersonID = xpoCopyHolder.Person.ID,
                PersonName = xpoCopyHolder.PersonName,
                RevisionID = xpoCopyHolder.Revision.ID
            };

            return lRecord;
        }
    }
}
