using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    /// <summary>
    /// An auditor action of a checklist question.
    /// </summary>
    [DataContract(Namespace = "http://www.services.example/IxteLin/v1.2/")]
    public class AuditorAction
    {
        [DataMember(EmitDefaultValue = false)]
        public string Reference;
        [DataMember(EmitDefaultValue = false)]
        public string Action;
        /// <summary>
        /// false is not written; an unchecked action carries no IsChecked element.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsChecked;
    }
}
