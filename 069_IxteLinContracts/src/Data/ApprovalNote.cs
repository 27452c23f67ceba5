using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    /// <summary>
    /// A note written against a document's approval cycle; DateCreated is the SmartDate text.
    /// </summary>
    [DataContract(Namespace = "http://www.lorbelia.example/IxteLin/v1.2/")]
    public class ApprovalNote
    {
        [DataMember(EmitDefaultValue = false)]
        public int ApprovalCycleID;
        [DataMember(EmitDefaultValue = false)]
        public int CreatedByPersonID;
        [DataMember(EmitDefaultValue = false)]
        public string CreatedByPersonName;
        [DataMember(EmitDefaultValue = false)]
        public string DateCreated;
        [DataMember(EmitDefaultValue = false)]
        public string NoteSubject;
        [DataMember(EmitDefaultValue = false)]
        public string NoteText;
    }
}
