/*
 * Converts an auditee between its business object and its contract. Reading copies five fields.
 * Writing copies back only the department, note and person name, so ID and AuditID on the business
 * object cannot be changed through the contract.
 */
namespace IxteLin.Core.EntityTranslators
{
    using IxteLin.Contracts;
    using IxteLin.Contracts.Data;
    using IxteLin.Contracts.Fault;

    public class AuditeeTranslator
    {
        internal static Auditee ObjectToContract(OblaVo.Bacchus.BusinessObjects.Audits.Auditee boAudit)
        {
            Auditee audit = new Auditee() {
                AuditID = boAudit.AuditID,
                DepartmentOrganisationName = boAudit.DepartmentOrganisationName,
                ID = boAudit.ID,
                Note = boAudit.Note,
                PersonName = boAudit.PersonName
            };
            
            return audit; 
        }

        internal static void UpdateObjectFromContract(ref OblaVo.Bacchus.BusinessObjects.Audits.Auditee to, Auditee from)
        {
            to.DepartmentOrganisationName = from.DepartmentOrganisationName;
            to.Note = from.Note;
            to.PersonName = from.PersonName;
        }
    }
}
