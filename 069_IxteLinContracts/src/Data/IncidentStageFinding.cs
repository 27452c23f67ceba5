namespace IxteLin.Contracts.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// This class holds the data for an event stage finding.
    /// </summary>
    [DataContract(Namespace = "http://www.services.example/IxteLin/v1.2/")]
    public class IncidentStageFinding
    {
        /// <summary>
        /// This member holds an array of risk assessments.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public RiskAssessment[] RiskAssessments;

        /// <summary>
        /// This member holds an array of Classifications for an event stage fining.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Classification[] Classifications;

        /// <summary>
        /// This member contains the number of the finding.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Number;

        /// <summary>
        /// This member holds the type of finding.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public FindingType FindingType;

        /// <summary>
        /// This member holds the name of the status for the finding.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Status;

        /// <summary>
        /// This member contains the description of the finding.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Description;

        /// <summary>
        /// This member contains the nonconformance ID.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int RelatedNonConformanceID;

        /// <summary>
        /// This member contains the assigned number of the finding.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string DisplayValue;
    }
}
