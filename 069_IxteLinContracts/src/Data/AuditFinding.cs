/*
 * Reports one audit finding with its number, details and status in the v1.2 contract. The
 * finding's type is carried both as an AuditFindingType value and as a Type string.
 */
using System;
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    [DataContract(Namespace = "http://www.services.example/IxteLin/v1.2/")]
    public class AuditFinding
    {
        [DataMember(EmitDefaultValue = false)]
        public AuditFindingType AuditFindingType;
        [DataMember(EmitDefaultValue = false)]
        public string Type;
        [DataMember(EmitDefaultValue = false)]
        public string Number;
        [DataMember(EmitDefaultValue = false)]
        public string Details;
        [DataMember(EmitDefaultValue = false)]
        public string Status;
        [DataMember(EmitDefaultValue = false)]
        public int ID;
        /// <summary>
        /// False is omitted and reads back as false.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool CanClose;
    }
}
