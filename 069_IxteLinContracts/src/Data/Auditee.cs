/*
 * Links a named person and a department or organisation to an audit through AuditID, with an
 * optional note; members at their defaults are omitted in the v1.2 contract.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    [DataContract(Namespace = "http://www.services.example/IxteLin/v1.2/")]
    public class Auditee
    {
        [DataMember(EmitDefaultValue = false)]
        public int AuditID;
        [DataMember(EmitDefaultValue = false)]
        public string PersonName;
        [DataMember(EmitDefaultValue = false)]
        public string DepartmentOrganisationName;
        [DataMember(EmitDefaultValue = false)]
        public string Note;
        [DataMember(EmitDefaultValue = false)]
        public int ID;
    }
}
