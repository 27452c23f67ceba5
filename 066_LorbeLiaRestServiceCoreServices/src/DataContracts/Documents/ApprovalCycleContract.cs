/*
 * Data contract, serialized under the name ApprovalCycle, that describes one approval round of a
 * document: why and by whom it was submitted, which revision it covers, and the approvers
 * involved.
 */
using System.Runtime.Serialization;

namespace LorbeLiaRestService.CoreServices.DataContracts.Documents
{
    [DataContract(Name = "ApprovalCycle")]
    public class ApprovalCycleContract
    {
        [DataMember]
        public string ReasonForSubmission { get; set; }

        [DataMember]
        public string RevisionReference { get; set; }

        [DataMember]
        public string Submitter { get; set; }

        [DataMember]
        public DocumentApproverContract[] Approvers { get; set; }
    }
}
