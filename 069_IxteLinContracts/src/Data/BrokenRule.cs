/*
 * Reports one failed rule with its description and severity in the v1.2 contract.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    [DataContract(Namespace = "http://www.services.example/IxteLin/v1.2/")]
    public class BrokenRule
    {
        [DataMember]
        public string Description;
        [DataMember]
        public BrokenRuleSeverity Severity;
        /// <summary>
        /// Only PropertyName is omitted, and only when it is null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string PropertyName;
    }
}
