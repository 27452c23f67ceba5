/*
 * Draft is set to 1 and the rest follow in order, so DraftApproved is 5 and no member is 0.
 */
using System;
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public enum DocumentStatusType
	{
		[EnumMember]
		Draft = 1,
		[EnumMember]
		Active,
		[EnumMember]
		Inactive,
		[EnumMember]
		Obsolete,
		[EnumMember]
		DraftApproved,
	}
}
