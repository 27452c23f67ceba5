/*
 * CannotStart is 0, so an unset status reads as CannotStart; Started is 1 and Completed is 2.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/", IsReference = false)]
	public enum WorkflowStatus
	{
		[EnumMember]
		CannotStart = 0,
		[EnumMember]
		Started = 1,
		[EnumMember]
		Completed = 2
	}
}
