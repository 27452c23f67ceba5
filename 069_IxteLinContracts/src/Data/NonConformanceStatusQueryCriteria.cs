/*
 * Any is 0, so an unset criterion reads as Any; Open, Closed and Pending are 1 to 3.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public enum NonConformanceStatusQueryCriteria
	{
		[EnumMember]
		Any = 0,
		[EnumMember]
		Open = 1,
		[EnumMember]
		Closed = 2,
		[EnumMember]
		Pending = 3,
	}
}
