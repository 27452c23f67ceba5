namespace IxteLin.Contracts.Data
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// This class provides the details of an action tree item.
    /// </summary>
    [DataContract(Namespace = "http://www.services.example/IxteLin/v1.2/")]
    public class IncidentStageAction
    {
        /// <summary>
        /// This member contains the short number of the action.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string ShortNumber;
        
        /// <summary>
        /// This member contains the full number of the action. E.G.  NC07-001-A005.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Number;

        /// <summary>
        /// This member contains the current description of the action.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Description;

        /// <summary>
        /// This member provides details of the person who is responsible for carrying out this action.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string OwnerPersonName;

        /// <summary>
        /// This member specifies whether the action has been closed.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsClosed;

        /// <summary>
        /// This member specifies the closed date of the action if it has been closed.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DateTime ClosedDateTime;

        /// <summary>
        /// This member specifies a potential date on which this action can be started.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DateTime? CanStartDateTime;
    }
}
