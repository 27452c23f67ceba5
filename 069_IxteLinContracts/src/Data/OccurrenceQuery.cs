/*
 * Holds optional filter criteria for an occurrence search, including before and after date bounds
 * for both recorded and reported dates and an array of dynamic field conditions. Every member
 * except Status is omitted when null.
 */
using System;
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    [DataContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
    public class OccurrenceQuery
    {
        [DataMember(EmitDefaultValue = false)]
        public string Number;
        [DataMember(EmitDefaultValue = false)]
        public string Keywords;
        [DataMember(EmitDefaultValue = false)]
        public string RecordedByPersonName;
        [DataMember(EmitDefaultValue = false)]
        public string ReportedByPersonName;
        [DataMember(EmitDefaultValue = false)]
        public string ReportTypeName;
        /// <summary>
        /// Because the bools are nullable, null means no filter, while false is still sent.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool? IsMandatory;
        /// <summary>
        /// Status is the only member without EmitDefaultValue = false, so a null Status is still
        /// written as a nil element rather than left out.
        /// </summary>
        [DataMember]
        public OccurrenceStatusQueryCriteria? Status;
        [DataMember(EmitDefaultValue = false)]
        public DateTime? RecordedOnOrBefore;
        [DataMember(EmitDefaultValue = false)]
        public DateTime? RecordedOnOrAfter;
        [DataMember(EmitDefaultValue = false)]
        public DateTime? ReportedOnOrBefore;
        [DataMember(EmitDefaultValue = false)]
        public DateTime? ReportedOnOrAfter;
        [DataMember(EmitDefaultValue = false)]
        public DynamicFieldCondition[] DynamicFieldConditions;
        [DataMember(EmitDefaultValue = false)]
        public int? IncidentId;
        [DataMember(EmitDefaultValue = false)]
        public bool? IsMain;
    }
}
