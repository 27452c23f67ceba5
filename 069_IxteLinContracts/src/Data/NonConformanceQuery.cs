/*
 * Holds optional filter criteria for a non-conformance search; every member has EmitDefaultValue =
 * false, so only criteria that are set appear in the message.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    [DataContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
    public class NonConformanceQuery
    {
        [DataMember(EmitDefaultValue = false)]
        public string Keywords;
        /// <summary>
        /// Because these ints are nullable, null means no filter, while 0 is not the default and is
        /// still written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? SourceTypeID;
        [DataMember(EmitDefaultValue = false)]
        public int? StatusID;
        [DataMember(EmitDefaultValue = false)]
        public int? SeverityID;
        [DataMember(EmitDefaultValue = false)]
        public DateCondition TargetDateCondition;
        [DataMember(EmitDefaultValue = false)]
        public DateCondition RaisedDateCondition;
        [DataMember(EmitDefaultValue = false)]
        public string BatchNumber;
        [DataMember(EmitDefaultValue = false)]
        public string WorkOrderNumber;
        [DataMember(EmitDefaultValue = false)]
        public string CustomerReference;
    }
}
