using System;
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    /// <summary>
    /// One approver of a document's approval cycle and the response given; -1 marks a missing
    /// person or response.
    /// </summary>
    [DataContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
    public class Approver
    {
        [DataMember(EmitDefaultValue = false)]
        public int ApproverPersonID;
        [DataMember(EmitDefaultValue = false)]
        public string ApproverPersonName;
        [DataMember(EmitDefaultValue = false)]
        public int ResponseID;
        [DataMember(EmitDefaultValue = false)]
        public string Response;
        [DataMember(EmitDefaultValue = false)]
        public string ResponseDate;
        [DataMember(EmitDefaultValue = false)]
        public DateTime? ResponseDateTime;
        [DataMember(EmitDefaultValue = false)]
        public int RespondedByPersonID;
        [DataMember(EmitDefaultValue = false)]
        public string RespondedByPersonName;
    }
}
