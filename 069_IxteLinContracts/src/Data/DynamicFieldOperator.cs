/*
 * Lists comparison operators for dynamic field queries, each with an explicit value from 0 to 42
 * and no aliases, so near-synonyms such as EqualTo and Equal are distinct values.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public enum DynamicFieldOperator
	{
		/// <summary>
		/// EqualTo is 0, so an unset operator reads as EqualTo.
		/// </summary>
		[EnumMember]
		EqualTo = 0,
		[EnumMember]
		LessThan = 1,
		[EnumMember]
		GreaterThan = 2,
		[EnumMember]
		Between = 3,
		[EnumMember]
		StartingWith = 4,
		[EnumMember]
		EndingWith = 5,
		[EnumMember]
		Containing = 6,
		[EnumMember]
		UpTo = 7,
		[EnumMember]
		Since = 8,
		[EnumMember]
		True = 9,
		[EnumMember]
		Not = 10,
		/// <summary>
		/// Values 11 to 20 negate 0 to 9 at an offset of 11, for example LessThan 1 and NotLessThan
		/// 12, or True 9 and False 20.
		/// </summary>
		[EnumMember]
		NotEqualTo = 11,
		[EnumMember]
		NotLessThan = 12,
		[EnumMember]
		NotGreaterThan = 13,
		[EnumMember]
		NotBetween = 14,
		[EnumMember]
		NotStartingWith = 15,
		[EnumMember]
		NotEndingWith = 16,
		[EnumMember]
		NotContaining = 17,
		[EnumMember]
		NotUpTo = 18,
		[EnumMember]
		NotSince = 19,
		[EnumMember]
		False = 20,
		[EnumMember]
		IdEqualTo = 21,
		[EnumMember]
		Equal = 22,
		[EnumMember]
		GreaterThanEqual = 23,
		[EnumMember]
		IsNotNull = 24,
		[EnumMember]
		IsNull = 25,
		[EnumMember]
		LessThanEqual = 26,
		[EnumMember]
		ListContains = 27,
		[EnumMember]
		ListIndexEquals = 28,
		[EnumMember]
		SQLDatabaseNull = 29,
		/// <summary>
		/// The String operators, 30 to 42, are separate values from StartingWith, EndingWith and
		/// Containing above.
		/// </summary>
		[EnumMember]
		StringContains = 30,
		[EnumMember]
		StringEndsWith = 31,
		[EnumMember]
		StringIsEmpty = 32,
		[EnumMember]
		StringIsNotEmpty = 33,
		[EnumMember]
		StringIsNotNull = 34,
		[EnumMember]
		StringIsNull = 35,
		[EnumMember]
		StringMatchesExactly = 36,
		[EnumMember]
		StringMatchesNot = 37,
		[EnumMember]
		StringMatchesNotWithWildcards = 38,
		[EnumMember]
		StringMatchesWithWildcards = 39,
		[EnumMember]
		StringNotContains = 40,
		[EnumMember]
		StringNotEndsWith = 41,
		[EnumMember]
		StringNotEquals = 42
	}
}
