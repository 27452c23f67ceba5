/*
 * Hours is 1 and the rest follow as 2, 3 and 4, so Months equals Hours | Days.
 */
using System;
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	[Flags]
	public enum DurationUnit
	{
		[EnumMember]
		Hours = 1,
		[EnumMember]
		Days,
		[EnumMember]
		Months,
		[EnumMember]
		Years
	}
}
