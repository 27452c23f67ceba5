namespace IxteLin.Contracts.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the type of an incident stage finding.
    /// </summary>
    [DataContract(Namespace = "http://www.records.example/IxteLin/v1.1/")]
    public enum FindingType
    {
        /// <summary>
        /// Incident stage finding is a non-conformance.
        /// </summary>
        [EnumMember]
        NonConformance = 0,

        /// <summary>
        /// Incident stage finding is an observation.
        /// </summary>
        [EnumMember]
        Observation = 1
    }
}
