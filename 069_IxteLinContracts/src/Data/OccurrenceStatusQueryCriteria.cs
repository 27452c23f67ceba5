/*
 * Any is 0; DoNotRestrict, Pending and Approved are unmarked aliases of Any, New and Accepted.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public enum OccurrenceStatusQueryCriteria
	{
		[EnumMember]
		Any = 0,
		[EnumMember]
		Accepted = 1,
		[EnumMember]
		New = 2,
		[EnumMember]
		Rejected = 3,
		DoNotRestrict = Any,
		Pending = New,
		Approved = Accepted
	}
}
