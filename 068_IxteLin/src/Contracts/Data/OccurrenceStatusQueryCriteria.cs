using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	/// <summary>
	/// Specifies a query criteria for occurrence status.
	/// </summary>
	[DataContract(Namespace = "http://www.records.example/IxteLin/v1.1/")]
	public enum OccurrenceStatusQueryCriteria
	{
		/// <summary>
		/// Any.
		/// </summary>
		[EnumMember]
		Any = 0,

		/// <summary>
		/// Accepted.
		/// </summary>
		[EnumMember]
		Accepted = 1,

		/// <summary>
		/// New.
		/// </summary>
		[EnumMember]
		New = 2,

		/// <summary>
		/// Rejected.
		/// </summary>
		[EnumMember]
		Rejected = 3
	}
}
