/*
 * Describes one action within a non-conformance stage: its owner, details, target and completion
 * data, and two flags about its stage. Every member has EmitDefaultValue = false. The IDs and
 * person IDs are non-nullable ints, so 0 is omitted and reads back as 0, while the two dates are
 * nullable and are omitted only when null.
 */
using System;
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    [DataContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
    public class NonConformanceStageAction
    {
        [DataMember(EmitDefaultValue = false)]
        public int IncidentStageID;
        [DataMember(EmitDefaultValue = false)]
        public int Number;
        [DataMember(EmitDefaultValue = false)]
        public int OwnerPersonID;
        [DataMember(EmitDefaultValue = false)]
        public string OwnerPersonName;
        [DataMember(EmitDefaultValue = false)]
        public string Details;
        [DataMember(EmitDefaultValue = false)]
        public DateTime? TargetDateTime;
        [DataMember(EmitDefaultValue = false)]
        public string ResponseDetails;
        [DataMember(EmitDefaultValue = false)]
        public DateTime? CompletedDateTime;
        [DataMember(EmitDefaultValue = false)]
        public int CompletedByPersonID;
        [DataMember(EmitDefaultValue = false)]
        public string CompletedByPersonName;
        [DataMember(EmitDefaultValue = false)]
        public int CreatedByPersonID;
        [DataMember(EmitDefaultValue = false)]
        public bool CanComplete;
        /// <summary>
        /// OwningStageClosed and OwningStageCanStart are plain flags, and nothing in this type
        /// links them to a NonConformanceStage instance.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool OwningStageClosed;
        [DataMember(EmitDefaultValue = false)]
        public bool OwningStageCanStart;
        [DataMember(EmitDefaultValue = false)]
        public string FriendlyName;
        [DataMember(EmitDefaultValue = false)]
        public int ID;
        [DataMember(EmitDefaultValue = false)]
        public int ParentID;
    }
}
