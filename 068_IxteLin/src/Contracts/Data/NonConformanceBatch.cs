/*
 * Describes a batch under a non-conformance as a flat v1.1 data contract. The work order and the
 * customer reference each appear as an ID with a description and a name. Every member sets
 * EmitDefaultValue to false, so zero numbers and null strings are dropped and read back as those
 * defaults.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    [DataContract(Namespace = "http://www.services.example/IxteLin/v1.1/")]
    public class NonConformanceBatch
    {
        [DataMember(EmitDefaultValue = false)]
        public int NonConformanceID;
        [DataMember(EmitDefaultValue = false)]
        public string Number;
        /// <summary>
        /// A count of zero is omitted, so a reader cannot tell an explicit zero from a count that
        /// was never sent.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int ItemCount;
        [DataMember(EmitDefaultValue = false)]
        public int RejectCount;
        [DataMember(EmitDefaultValue = false)]
        public string StockLocation;
        [DataMember(EmitDefaultValue = false)]
        public int WorkOrderNumberID;
        [DataMember(EmitDefaultValue = false)]
        public string WorkOrderNumberDescription;
        [DataMember(EmitDefaultValue = false)]
        public string WorkOrderNumberName;
        [DataMember(EmitDefaultValue = false)]
        public int CustomerReferenceID;
        [DataMember(EmitDefaultValue = false)]
        public string CustomerReferenceDescription;
        [DataMember(EmitDefaultValue = false)]
        public string CustomerReferenceName;
        [DataMember(EmitDefaultValue = false)]
        public string FriendlyName;
        [DataMember(EmitDefaultValue = false)]
        public int ID;
        [DataMember(EmitDefaultValue = false)]
        public int ParentID;
    }
}
