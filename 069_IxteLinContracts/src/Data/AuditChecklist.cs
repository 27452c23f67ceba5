/*
 * Holds an audit checklist and its questions as a v1.2 contract, tied to an audit through AuditID;
 * every member is omitted while at its default.
 */
using System;
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    [DataContract(Namespace = "http://www.services.example/IxteLin/v1.2/")]
    public class AuditChecklist
    {
        [DataMember(EmitDefaultValue = false)]
        public int AuditID;
        [DataMember(EmitDefaultValue=false)]
        public string Title;
        [DataMember(EmitDefaultValue = false)]
        public string Description;
        [DataMember(EmitDefaultValue = false)]
        public int CreatedByPersonID;
        [DataMember(EmitDefaultValue = false)]
        public int CompletedByPersonID;
        [DataMember(EmitDefaultValue = false)]
        public string CompletedByPersonName;
        /// <summary>
        /// Left at DateTime.MinValue, the completion time is not serialized, and a reader gets
        /// MinValue back.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DateTime CompletedDateTime;
        /// <summary>
        /// A null array is omitted, but an empty array is not a default and is still written.
        /// </summary>
        [DataMember(EmitDefaultValue=false)]
        public AuditChecklistQuestion[] AuditChecklistQuestionsCollection;
        [DataMember(EmitDefaultValue = false)]
        public string FriendlyName;
        [DataMember(EmitDefaultValue = false)]
        public int ID;
    }
}
