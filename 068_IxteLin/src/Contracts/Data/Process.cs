namespace IxteLin.Contracts.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a process in LorbeLia.
    /// </summary>
    [DataContract(Namespace = "http://www.records.example/IxteLin/v1.1/")]
    public class Process
    {
        /// <summary>
        /// Identifier of the parent process; zero is omitted, so a top-level process sends no
        /// ParentID.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int ParentID;

        /// <summary>
        /// Description of the process as sent alongside Description; both are separate data
        /// members.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string ProcessDescription;

        /// <summary>
        /// Name of the process as sent alongside FriendlyName; both are separate data members.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string ProcessName;

        /// <summary>
        /// Name of the Process
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string FriendlyName;

        /// <summary>
        /// Process description.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Description;

        /// <summary>
        /// Target process ID.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int TargetID;

        /// <summary>
        /// Source process ID.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int SourceID;

        /// <summary>
        /// Id of the process. 
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int ID;
    }
}
