/*
 * Links a person to an audit through AuditID, as Auditee does, and adds a lead-auditor flag, in
 * the v1.2 contract.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    [DataContract(Namespace = "http://www.services.example/IxteLin/v1.2/")]
    public class Auditor
    {
        [DataMember(EmitDefaultValue = false)]
        public int AuditID;
        [DataMember(EmitDefaultValue = false)]
        public string PersonName;
        [DataMember(EmitDefaultValue = false)]
        public string DepartmentOrganisationName;
        /// <summary>
        /// False is omitted, so only lead auditors carry this element.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsLeadAuditor;
        [DataMember(EmitDefaultValue = false)]
        public string Note;
        [DataMember(EmitDefaultValue = false)]
        public int ID;
    }
}
