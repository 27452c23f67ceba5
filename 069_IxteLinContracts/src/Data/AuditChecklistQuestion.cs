/*
 * Holds one checklist question with its response, score and standard area, along with nested
 * auditor actions and standard links, in the v1.2 contract. Every member is omitted from the
 * output while it holds its default value.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    [DataContract(Namespace = "http://www.services.example/IxteLin/v1.2/")]
    public class AuditChecklistQuestion
    {
        [DataMember(EmitDefaultValue = false)]
        public string Response;
        [DataMember(EmitDefaultValue = false)]
        public int ObjectParentID;
        [DataMember(EmitDefaultValue = false)]
        public string QuestionText;
        [DataMember(EmitDefaultValue = false)]
        public int CreatedByPersonID;
        [DataMember(EmitDefaultValue = false)]
        public int SortOrder;
        [DataMember(EmitDefaultValue = false)]
        public int Level;
        [DataMember(EmitDefaultValue = false)]
        public string Number;
        [DataMember(EmitDefaultValue = false)]
        public int Score;
        [DataMember(EmitDefaultValue = false)]
        public int AreaOfStandardID;
        [DataMember(EmitDefaultValue = false)]
        public string AreaOfStandardName;
        [DataMember(EmitDefaultValue = false)]
        public string Guidance;
        [DataMember(EmitDefaultValue = false)]
        public string FriendlyName;
        [DataMember(EmitDefaultValue = false)]
        public int ID;
        [DataMember(EmitDefaultValue = false)]
        public string AdditionalDetails;
        [DataMember(EmitDefaultValue = false)]
        public string ActionNotes;
        /// <summary>
        /// Because this field is nullable, its default is null. Null is left out, but a value of 0
        /// is still written, unlike plain int members such as Score, where 0 is dropped.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? SecondaryResponseID;
        /// <summary>
        /// Null arrays are omitted, while empty arrays are written as empty elements.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public AuditorAction[] AuditorActions;
        [DataMember(EmitDefaultValue = false)]
        public AuditChecklistQuestionAreaOfStandard[] AreaOfStandards;
    }
}
