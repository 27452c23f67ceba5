using System;

namespace IxteLin.Contracts.Data
{
    /// <summary>
    /// Represents a stage in the incident record.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "http://www.records.example/IxteLin/v1.1/")]
    public class IncidentStage
    {
        /// <summary>
        /// Stage type of the incident.
        /// </summary>
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public string StageTypeName;

        /// <summary>
        /// Person assigned to manage the incident.
        /// </summary>
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public string OwnerPersonName;

        /// <summary>
        /// Person who closed the incident.
        /// </summary>
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public string ClosedByPersonName;

        /// <summary>
        /// Target completion date.
        /// </summary>
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public DateTime TargetDate;

        /// <summary>
        /// The description of the incident.
        /// </summary>
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public string Description;

        /// <summary>
        /// Incident stage actions.
        /// </summary>
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public IncidentStageAction[] Actions;

        /// <summary>
        /// Attachments.
        /// </summary>
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public Attachment[] Attachments;

        /// <summary>
        /// Incident stage findings.
        /// </summary>
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public IncidentStageFinding[] Findings;

        /// <summary>
        /// Team members.
        /// </summary>
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public TeamMember[] TeamMembers;
    }
}
