/*
 * Lists the comparisons a dynamic field condition can use, serialized by member name.
 */
namespace IxteLin.Contracts.Data
{
	using System.Runtime.Serialization;

	/// <summary>
	/// Specifies how to verify a condition based on dynamic fields.
	/// </summary>
	[DataContract(Namespace = "http://www.records.example/IxteLin/v1.1/")]
	public enum DynamicFieldOperator
	{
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

		/// <summary>
		/// Each negated operator's value is its positive form plus 11. For example, EqualTo 0 pairs
		/// with NotEqualTo 11, Containing 6 with NotContaining 17, and True 9 with False 20. Not
		/// itself, at 10, has no pair.
		/// </summary>
		[EnumMember]
		Not = 10,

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
		False = 20
	}
}
