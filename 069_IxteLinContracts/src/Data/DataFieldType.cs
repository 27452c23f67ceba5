/*
 * Tags the kind of a data field, numbered 0 to 6; Unknown is 0, so it is what an unset field
 * holds.
 */
using System;
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/",IsReference = false)]
	public enum DataFieldType
	{
		[EnumMember]
		Unknown = 0,
		[EnumMember]
		String = 1,
		[EnumMember]
		Numeric = 2,
		[EnumMember]
		Date = 3,
		[EnumMember]
		Boolean = 4,
		[EnumMember]
		FixedList = 5,
		[EnumMember]
		ListReference = 6,
	}
}
