/*
 * Names one team member by PersonID, which is always written; the two name strings are left out
 * when null.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public class TeamMember
	{
		[DataMemberAttribute]
		public int PersonID;

		[DataMemberAttribute(EmitDefaultValue = false)]
		public string DepartmentOrganisation;

		[DataMemberAttribute(EmitDefaultValue = false)]
		public string PersonName;
	}
}
