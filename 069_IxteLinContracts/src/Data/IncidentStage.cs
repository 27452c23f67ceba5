namespace IxteLin.Contracts.Data
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The details of an event stage.
    /// </summary>
    [DataContract(Namespace = "http://www.services.example/IxteLin/v1.2/")]
    public class IncidentStage
    {

        /// <summary>
        /// The name of the event stage. Used when creating a new child stage to set the name.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string StageTypeName;


        /// <summary>
        /// The name of the owner of this stage
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string OwnerPersonName;
        
        /// <summary>
        /// The name of the person who closed the stage
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string ClosedByPersonName;
        
        /// <summary>
        /// The date the stage was closed
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DateTime ClosedDate;

        /// <summary>
        /// The target date for the stage
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DateTime TargetDate;
        
        /// <summary>
        /// A detailed description of the stage
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Description;
        
        /// <summary>
        /// Any actions that have been defined against this event stage.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public IncidentStageAction[] Actions;
        
        /// <summary>
        /// The paths or some data about the attachments to the event stage.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Attachment[] Attachments;
      
        /// <summary>
        /// This member contains the current findings of the stage. 
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public IncidentStageFinding[] Findings;
        
        /// <summary>
        /// Any team members that have been associated against this stage
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public TeamMember[] TeamMembers;

        /// <summary>
        /// This member contains the date at which the stage can take place. Can be null. 
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DateTime? CanStartDateTime;
       
    }
}
