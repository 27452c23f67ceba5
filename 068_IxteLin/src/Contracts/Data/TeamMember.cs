using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
    /// <summary>
    /// Represents a member of the task force with relevant information.
    /// </summary>
    [DataContract(Namespace = "http://www.records.example/IxteLin/v1.1/")]
    public class TeamMember
    {
        /// <summary>
        /// Department or organisation of the non-LorbeLia person.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string DepartmentOrganisation;

        /// <summary>
        /// ID of the person record.
        /// </summary>
        [DataMember]
        public int PersonID;

        /// <summary>
        /// Name of the non-LorbeLia person.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string PersonName;
    }
}
