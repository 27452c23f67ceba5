/*
 * Data contract, serialized as CopyHolder, that describes one recipient of a distributed copy: the
 * copy number as text, name, department or organisation, a comment, and nullable distribution and
 * acknowledgement dates.
 */
using System;
using System.Runtime.Serialization;

namespace LorbeLiaRestService.CoreServices.DataContracts.Documents
{
    [DataContract(Name="CopyHolder")]
    public class DocumentCopyHolderContract
    {
        [DataMember]
        public string Number { get; set; }

        [DataMember]
        public string FullName { get; set; }

        [DataMember]
        public string DepartmentOrganisation { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        public DateTime? DistributionDate { get; set; }

        [DataMember]
        public DateTime? AcknowledgedDate { get; set; }
    }
}
