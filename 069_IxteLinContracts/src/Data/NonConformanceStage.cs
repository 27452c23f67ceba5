/*
 * Describes one workflow stage of a non-conformance: its owner, dates, cost, time, permission
 * flags and the actions nested under it. Every member has EmitDefaultValue = false, so nulls,
 * zeros, false and DateTime.MinValue are omitted. Most identifiers and dates are nullable, so 0 or
 * a real date is still sent and only null stays absent.
 */
using System;
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    [DataContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
    public class NonConformanceStage
    {
        [DataMember(EmitDefaultValue = false)]
        public int? WorkflowOrder;
        [DataMember(EmitDefaultValue = false)]
        public int? SortOrder;
        [DataMember(EmitDefaultValue = false)]
        public string DisplayName;
        [DataMember(EmitDefaultValue = false)]
        public int? NonConformanceID;
        [DataMember(EmitDefaultValue = false)]
        public int? OwnerPersonID;
        [DataMember(EmitDefaultValue = false)]
        public string OwnerPersonName;
        [DataMember(EmitDefaultValue = false)]
        public string Summary;
        [DataMember(EmitDefaultValue = false)]
        public DateTime? TargetDateTime;
        /// <summary>
        /// Unlike the other dates, ClosedDateTime is not nullable, so an unset value is
        /// DateTime.MinValue, which is dropped from the output and read back as MinValue when
        /// absent.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DateTime ClosedDateTime;
        [DataMember(EmitDefaultValue = false)]
        public int? ClosedByPersonID;
        [DataMember(EmitDefaultValue = false)]
        public string ClosedByPersonName;
        [DataMember(EmitDefaultValue = false)]
        public int? ReactionTime;
        [DataMember(EmitDefaultValue = false)]
        public WorkflowStatus WorkflowStatus;
        /// <summary>
        /// CostOfStage is a non-nullable decimal, so a cost of exactly 0 is omitted and reads back
        /// as 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public decimal CostOfStage;
        [DataMember(EmitDefaultValue = false)]
        public int? TimeForStage;
        [DataMember(EmitDefaultValue = false)]
        public int? NonConformanceStageTypeID;
        [DataMember(EmitDefaultValue = false)]
        public string NonConformanceStageTypeName;
        [DataMember(EmitDefaultValue = false)]
        public int? CreatedByPersonID;
        [DataMember(EmitDefaultValue = false)]
        public bool CanClose;
        [DataMember(EmitDefaultValue = false)]
        public bool CanReOpen;
        [DataMember(EmitDefaultValue = false)]
        public bool NonConformanceClosed;
        [DataMember(EmitDefaultValue = false)]
        public bool CanDelete;
        [DataMember(EmitDefaultValue = false)]
        public bool Closed;
        /// <summary>
        /// The element name is the field name as written, lowercase first letter included. A null
        /// array is omitted, while an empty array is still written as an empty element.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public NonConformanceStageAction[] nonConformanceStageActions;
        [DataMember(EmitDefaultValue = false)]
        public string Currency;
        [DataMember(EmitDefaultValue = false)]
        public string FriendlyName;
        [DataMember(EmitDefaultValue = false)]
        public int? ID;
        [DataMember(EmitDefaultValue = false)]
        public int? ParentID;
        [DataMember(EmitDefaultValue = false)]
        public bool IsReadOnly;
        [DataMember(EmitDefaultValue = false)]
        public DateTime? CanStartDateTime;
    }
}
