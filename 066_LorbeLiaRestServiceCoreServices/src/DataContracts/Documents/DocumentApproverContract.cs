/*
 * Data contract, serialized as Approver, that records one approver in an approval cycle: who was
 * notified and who responded. Both dates are nullable, so either may be absent on the wire.
 */
using System;
using System.Runtime.Serialization;

namespace LorbeLiaRestService.CoreServices.DataContracts.Documents
{
    [DataContractAttribute(Name="Approver")]
    public class DocumentApproverContract
    {
        [DataMember]
        public string NotifiedPerson { get; set; }

        [DataMember]
        public string RespondedPerson { get; set; }

        [DataMember]
        public DateTime? NotifiedDate { get; set; }

        [DataMember]
        public DateTime? ResponseDate { get; set; }
    }
}
