/*
 * Holds one process with its names and descriptions and with ParentID, TargetID, SourceID and ID
 * links, all plain ints. Every member has EmitDefaultValue = false, so any ID of 0 is omitted from
 * the output and reads back as 0.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    [DataContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
    public class Process
    {
        [DataMember(EmitDefaultValue = false)]
        public int ParentID;
        [DataMember(EmitDefaultValue = false)]
        public string ProcessDescription;
        [DataMember(EmitDefaultValue = false)]
        public string ProcessName;
        [DataMember(EmitDefaultValue = false)]
        public string FriendlyName;
        [DataMember(EmitDefaultValue = false)]
        public string Description;
        [DataMember(EmitDefaultValue = false)]
        public int TargetID;
        [DataMember(EmitDefaultValue = false)]
        public int SourceID;
        [DataMember(EmitDefaultValue = false)]
        public int ID;
    }
}
