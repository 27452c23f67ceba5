/*
 * Names validation checks for a data field, numbered 0 to 7; MinValue is 0, so an unset validator
 * type reads as MinValue.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public enum DataFieldValidatorType
	{
		[EnumMember]
		MinValue = 0,
		[EnumMember]
		MaxValue = 1,
		[EnumMember]
		PositiveValue = 2,
		[EnumMember]
		NegativeValue = 3,
		[EnumMember]
		IntegerValue = 4,
		[EnumMember]
		Mandatory = 5,
		[EnumMember]
		StringMaxLength = 6,
		[EnumMember]
		StringMinLength = 7,
	}
}
