/*
 * Data contract for one batch row of a non-conformance, held in NonConformance.BatchesCollection;
 * every member uses EmitDefaultValue = false, so counts and IDs of 0 and null strings are left out
 * of the message.
 */
namespace IxteLin.Contracts.Data
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://www.services.example/IxteLin/v1.2/")]
    public class NonConformanceBatch
    {
        [DataMember(EmitDefaultValue = false)]
        public int NonConformanceID;

        [DataMember(EmitDefaultValue = false)]
        public string Number;

        /// <summary>
        /// A count of 0 isn't emitted, so a receiver reads a missing ItemCount or RejectCount as 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int ItemCount;

        [DataMember(EmitDefaultValue = false)]
        public int RejectCount;

        [DataMember(EmitDefaultValue = false)]
        public string StockLocation;

        /// <summary>
        /// Work order number and customer reference each come as an ID with a description and a
        /// name; an ID of 0 is dropped while its strings are still sent if set.
        /// </summary>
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

        //Other
        [DataMember(EmitDefaultValue = false)]
        public string FriendlyName;

        [DataMember(EmitDefaultValue = false)]
        public int ID;

        [DataMember(EmitDefaultValue = false)]
        public int ParentID;
    }
}
