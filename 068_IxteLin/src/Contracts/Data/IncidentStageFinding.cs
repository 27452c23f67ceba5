using System;

namespace IxteLin.Contracts.Data
{
    /// <summary>
    /// Represents a finding created during an incident stage.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "http://www.records.example/IxteLin/v1.1/")]
    public class IncidentStageFinding
    {
        /// <summary>
        /// ID of the incident non-conformance record. If this is not set, a new non-conformance record
        /// will be created when the incident stage is saved.
        /// </summary>
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public int RelatedNonConformanceID;

        /// <summary>
        /// Display value of the item. For a non-conformance this is the non-conformance reference number
        /// and for an observation this is the observation recorded date.
        /// </summary>
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public string DisplayValue;

        /// <summary>
        /// Description of the finding.
        /// </summary>
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public string Description;

        /// <summary>
        /// Type of the incident stage finding.
        /// </summary>
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public FindingType FindingType;

        /// <summary>
        /// Number of the finding.
        /// </summary>
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public string Number;

        /// <summary>
        /// Risk assessments.
        /// </summary>
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public RiskAssessment[] RiskAssessments;

        /// <summary>
        /// Status of the finding.
        /// </summary>
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public string Status;

        /// <summary>
        /// Classifications.
        /// </summary>
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public Classification[] Classifications;
    }
}
