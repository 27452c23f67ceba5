/*
 * Converts an auditor between its business object and its contract the same way the auditee
 * translator does, with the lead-auditor flag added. Reading copies six fields. Writing copies
 * back the department, lead-auditor flag, note and person name, and leaves ID and AuditID as they
 * are on the business object.
 */
namespace IxteLin.Core.EntityTranslators
{
    using IxteLin.Contracts;
    using IxteLin.Contracts.Data;
    using IxteLin.Contracts.Fault;

    public class AuditorTranslator
    {
        internal static Auditor ObjectToContract(OblaVo.Bacchus.BusinessObjects.Audits.Auditor boAudit)
        {
            Auditor audit = new Auditor()
            {
                AuditID = boAudit.AuditID,
                DepartmentOrganisationName = boAudit.DepartmentOrganisationName,
                ID = boAudit.ID,
                IsLeadAuditor = boAudit.IsLeadAuditor,
                Note = boAudit.Note,
                PersonName = boAudit.PersonName
            };
            
            return audit; 
        }

        internal static void UpdateObjectFromContract(ref OblaVo.Bacchus.BusinessObjects.Audits.Auditor to, Auditor from)
        {
            to.DepartmentOrganisationName = from.DepartmentOrganisationName;
            to.IsLeadAuditor = from.IsLeadAuditor;
            to.Note = from.Note;
            to.PersonName = from.PersonName;
        }
    }
}
